/*
 * Keeps one player's values as attributes on a transient record: the net id, money, and a JSON map
 * of last selling prices keyed by commodity id. Setup makes sure the map exists and passes the
 * base class the six key names listed for multiplayer.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Quantum.Seed.Modules.Player.Data;

namespace Aquaponics.Player
{
	public class HFSOnlinePlayerData : BasePlayerData<HFSOnlinePlayerData>, IHFSOnlinePlayerData, IOnlinePlayerData, IPlayerData
	{
		/// <summary>
		/// Always true for this type, so the base class is told not to save or load the record.
		/// </summary>
		public override bool skipSaveLoad => true;

		protected override void setup()
		{
			base.setup();
			// An empty map is created only when none is present, so an existing map is kept.
			// getLastSellingPrice reads it without a null check and depends on this.
			if (!((Quantum.Core.Data.Transient.BaseTransient)this).hasAttribute("last_selling_price"))
			{
				((Quantum.Core.Data.Transient.BaseTransient)this).setAttribute<JObject>("last_selling_price", new JObject());
			}
			base.setMultiplayerAttributeKeys(new List<string> { "steam_id", "steam_name", "player_name", "uuid", "money", "last_selling_price" });
		}

		public void setNetId(uint _netId)
		{
			((Quantum.Core.Data.Transient.BaseTransient)this).setAttribute<uint>("net_id", _netId);
		}

		public uint getNetId()
		{
			return ((Quantum.Core.Data.Transient.BaseTransient)this).getAttribute<uint>("net_id");
		}

		public void setMoney(int _money)
		{
			((Quantum.Core.Data.Transient.BaseTransient)this).setAttribute<int>("money", _money);
		}

		public int getMoney()
		{
			return ((Quantum.Core.Data.Transient.BaseTransient)this).getAttribute<int>("money");
		}

		public void setLastSellingPrice(int _commodityPersistentId, int _price)
		{
			JObject attribute = ((Quantum.Core.Data.Transient.BaseTransient)this).getAttribute<JObject>("last_selling_price");
			// JObject keys are strings, so commodity 7 is stored under "7". The edited object is
			// then written back with setAttribute.
			attribute[_commodityPersistentId.ToString()] = (JToken)_price;
			((Quantum.Core.Data.Transient.BaseTransient)this).setAttribute<JObject>("last_selling_price", attribute);
		}

		public int getLastSellingPrice(int _commodityPersistentId)
		{
			JObject attribute = ((Quantum.Core.Data.Transient.BaseTransient)this).getAttribute<JObject>("last_selling_price");
			if (attribute.TryGetValue(_commodityPersistentId.ToString(), out var value))
			{
				return value.ToObject<int>();
			}
			// -1 means no price has been recorded for this commodity.
			return -1;
		}
	}
}
