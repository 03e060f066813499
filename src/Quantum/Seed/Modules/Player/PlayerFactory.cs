using System;
using Newtonsoft.Json.Linq;
using Quantum.Core.Data.Transient;
using Quantum.Seed.Modules.Player.Data;
using UnityEngine;

namespace Quantum.Seed.Modules.Player
{
    /// <summary>
    /// Makes the player data records. A game overrides it to use its own data types.
    /// </summary>
    public class PlayerFactory
    {
        /// <summary>
        /// The saved offline record, or a new one named after the device when there is none.
        /// </summary>
        public virtual IOfflinePlayerData createOfflinePlayerData()
        {
            OfflinePlayerData offlinePlayerData = Transient<OfflinePlayerData>.first();
            if (offlinePlayerData == null)
            {
                JObject data = new JObject
                {
                    [PlayerDataKey.STEAM_ID] = SystemInfo.deviceName,
                    [PlayerDataKey.STEAM_NAME] = SystemInfo.deviceName,
                    [PlayerDataKey.PLAYER_NAME] = SystemInfo.deviceName,
                    [PlayerDataKey.UUID] = Guid.NewGuid().ToString(),
                };
                offlinePlayerData = Transient<OfflinePlayerData>.make(data, true);
            }
            return offlinePlayerData;
        }

        /// <summary>
        /// A new online record, one per spawned player, made on the server.
        /// </summary>
        public virtual IOnlinePlayerData createOnlinePlayerData()
        {
            return Transient<OnlinePlayerData>.make(null, true);
        }

        public virtual IOfflinePlayerData getOfflinePlayerData()
        {
            return createOfflinePlayerData();
        }
    }
}
