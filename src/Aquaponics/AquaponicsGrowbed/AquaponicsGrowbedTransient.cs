/*
 * Runtime state of one placed growbed, stored as named attributes and relations in the base
 * Transient and reached through typed getters and setters. Commodities and their analytics are
 * list relations to other transients. The nutrient and special-commodity effects are clamped to
 * 0–100 on every update. Setup gives a new record an empty storage list and marks it as moved
 * once.
 */
namespace Aquaponics.AquaponicsGrowbed
{
	using System.Collections.Generic;
	using UnityEngine;
	using Quantum.Core.Data.Transient;
	using System;
	using Aquaponics.Commodity;

	public class AquaponicsGrowbedTransient : Transient<AquaponicsGrowbedTransient>, IAquaponicsGrowbedTransient
	{
		public event EventHandler<float> OnCommoditiesOnMediaGrowth;
		public event EventHandler<bool> OnUpdateMaintenanceStatus;

		private const string DEPLOYED = "deployed";
		private const string POSITION = "position";
		private const string ROTATION = "rotation";
		private const string STORAGE_IDS = "storages";
		private const string COMMODITIES = "commodities";
		private const string COMMODITY_ANALYTICS = "commodityAnalytics";
		private const string NUTRIENT_PERCENTAGE_EFFECT = "nutrient_percentage_effect";
		private const string SPECIAL_COMMODITY_PERCENTAGE_EFFECT = "special_commodity_percentage_effect";
		private const string IS_MOVED_ONCE = "is_moved_once";
		public override bool saveRelations => true;

		protected override void setup()
		{
			base.setup();
			
			// Defaults are written only when the attribute is absent, so values already present on
			// the record are kept.
			if (!hasAttribute(STORAGE_IDS))
			{
				setAttribute(STORAGE_IDS, new Newtonsoft.Json.Linq.JArray());
			}
			if (!hasAttribute(IS_MOVED_ONCE))
				setAttribute(IS_MOVED_ONCE, true);
		}

		#region < Method: Data Structure getter, setter >

		/// <summary>
		/// The growbed type is identified by the persistent id.
		/// </summary>
		public int getTypeId() => getPersistentId();

		public bool isDeployed() => getAttribute<bool>(DEPLOYED);

		public void setPosition(Vector3 _position) => setAttribute(POSITION, _position);
		public Vector3 getPosition() => getAttribute<Vector3>(POSITION);

		public void setRotation(Quaternion _rotation) => setAttribute(ROTATION, _rotation);
		public Quaternion getRotation() => getAttribute<Quaternion>(ROTATION);

		public void addCommodity(ITransient _transient) => appendListRelation(COMMODITIES, _transient);
		public List<ITransient> getCommodities()
		{
			List<ITransient> commodities = getListRelation(COMMODITIES);
			int count = commodities.Count;
			// Walks backwards so that removing an entry does not shift the indices still to be
			// visited. Commodities whose slot id is -1 are left out of the result, and every entry
			// must be an ICommodityTransient or the cast throws.
			for (int i = count - 1; i >= 0; i--)
			{
				if (((ICommodityTransient)commodities[i]).getSlotId() == -1)
				{
					commodities.Remove(commodities[i]);
				}
			}
			return commodities;
		}
		public void removeCommodity(ITransient _commodityTransient)
		{
			removeTransientInListRelation(COMMODITIES, _commodityTransient);
		}

		public void addCommodityAnalytics(ITransient _transient) => appendListRelation(COMMODITY_ANALYTICS, _transient);
		public List<ITransient> getCommodityAnalytics() => getListRelation(COMMODITY_ANALYTICS);

		public void updateNutrientPercentageEffect(float _updateAmount)
		{
			// Example: an effect of 95 plus 10 gives 105, stored as 100; an effect of 3 minus 5
			// gives -2, stored as 0.
			float value = getNutrientPercentageEffect() + _updateAmount;
			value = Mathf.Clamp(value, 0, 100);
			setAttribute(NUTRIENT_PERCENTAGE_EFFECT, value);
		}

		public void updateSpecialCommodityPercentageEffect(float _updateAmount)
		{
			float value = getSpecialCommodityPercentageEffect() + _updateAmount;
			value = Mathf.Clamp(value, 0, 100);
			setAttribute(SPECIAL_COMMODITY_PERCENTAGE_EFFECT, value);
		}

		public float getNutrientPercentageEffect() => getAttribute<float>(NUTRIENT_PERCENTAGE_EFFECT);
		public float getSpecialCommodityPercentageEffect() => getAttribute<float>(SPECIAL_COMMODITY_PERCENTAGE_EFFECT);

		public bool isMovedOnce() => getAttribute<bool>(IS_MOVED_ONCE);

		public void setMovedOnce(bool _moved) => setAttribute(IS_MOVED_ONCE, _moved);

		#endregion
	}
}
