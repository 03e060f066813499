/*
 * Editor-made asset holding one growbed type's default values, its prefab and its sprites, read
 * through plain getters. DatabaseAquaponicsGrowbed uses the name, price, description, chapter and
 * capacities from here only when no TSV row matches the key; it always reads locked, key, prefab
 * and sprites from here.
 */
namespace Aquaponics.AquaponicsGrowbed
{
	using UnityEngine;
	using Quantum.Core.Data.Persistent;

	[CreateAssetMenu(fileName = "GrowbedPersistent", menuName = "Aquaponics/Growbed/GrowbedPersistent")]
	public class AquaponicsGrowbedPersistent : ScriptableObjectPersistent
	{
		[Header("Overridden by DatabaseGrowbed.tsv")]
		[SerializeField] private string growbedName;
		[SerializeField] private int basePrice;
		/// <summary>
		/// Matched against the TSV "key" column to find this type's row, so it must equal that
		/// column's value exactly.
		/// </summary>
		[SerializeField] private string key;
		[SerializeField] private string description;
		[SerializeField] private bool locked = true;
		[SerializeField] private int requiredChapterToUnlock = 1;
		[SerializeField] private int fishCapacity = 24;
		[SerializeField] private int plantCapacity = 24;

		[Header("Reference Content")]
		[SerializeField] private GameObject prefab;
		[SerializeField] private Sprite icon;
		[SerializeField] private Sprite infoIllustration;

		#region < Field: getter, setter >

		public GameObject getPrefab() => prefab;
		public string getGrowbedName() => growbedName;
		public Sprite getIcon() => icon;
		public Sprite getInfoIllustration() => infoIllustration;
		public int getBasePrice() => basePrice;
		public string getKey() => key;
		public string getDescription() => description;
		public bool isLocked() => locked;
		public int getPlantCapacity() => plantCapacity;
		public int getFishCapacity() =>  fishCapacity;
		public int getRequiredChapterToUnlock() => requiredChapterToUnlock;

		#endregion
	}
}
