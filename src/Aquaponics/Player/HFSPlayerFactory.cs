/*
 * Supplies player data records. Offline data is looked up first and is only built and stored when
 * no record exists. Online data is made empty each time.
 */
using Newtonsoft.Json.Linq;
using Quantum.Core.Data.Transient;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Player;
using Quantum.Seed.Modules.Player.Data;
using UnityEngine;

namespace Aquaponics.Player
{
	public class HFSPlayerFactory : PlayerFactory
	{
		public override IOfflinePlayerData createOfflinePlayerData()
		{
			IOfflinePlayerData offlinePlayerData = Quantum.Core.Data.Transient.Transient<HFSOfflinePlayerData>.first((JObject)null) as IOfflinePlayerData;
			// A new record seeds the Steam id and name, uses the name again as player_name, adds a
			// fresh GUID as uuid, and starts money at 500.
			if (offlinePlayerData == null)
			{
				JObject val = new JObject();
				val.Add("steam_id", (JToken)getSteamId());
				val.Add("steam_name", (JToken)getSteamName());
				val.Add("player_name", (JToken)getSteamName());
				val.Add("uuid", (JToken)System.Guid.NewGuid().ToString());
				val.Add("money", (JToken)500);
				offlinePlayerData = Quantum.Core.Data.Transient.Transient<HFSOfflinePlayerData>.make(val, true);
			}
			return offlinePlayerData;
		}

		private static string getSteamId()
		{
			string steamId = Seed.Steam.getSteamId();
			// An empty or null Steam id falls back to the device name. getSteamName uses the same
			// fallback, so both can hold the same value.
			steamId = (string.IsNullOrEmpty(steamId) ? SystemInfo.deviceName : steamId);
			return steamId;
		}

		private string getSteamName()
		{
			string steamName = Seed.Steam.getSteamName();
			steamName = (string.IsNullOrEmpty(steamName) ? SystemInfo.deviceName : steamName);
			return steamName;
		}

		public override IOnlinePlayerData createOnlinePlayerData()
		{
			return Quantum.Core.Data.Transient.Transient<HFSOnlinePlayerData>.make((JObject)null, true);
		}

		public override IOfflinePlayerData getOfflinePlayerData()
		{
			// Routes through the lookup-or-create path, so a caller never gets null here for lack
			// of an existing record.
			return createOfflinePlayerData();
		}
	}
}
