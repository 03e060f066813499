using System;
using Quantum.Seed.Modules.Player.Data;
using UnityEngine;

namespace Quantum.Seed.Modules.Player
{
    /// <summary>
    /// A spawned player object and the online data the server shares for it.
    /// </summary>
    public interface IOnlinePlayer
    {
        /// <summary>
        /// Raised on each client with the old and the new data when the server changes it.
        /// </summary>
        public event Action<IOnlinePlayerData, IOnlinePlayerData> Client_OnPlayerDataChanged;

        public GameObject getGameObject();

        /// <summary>
        /// Null until the server has made the player's data.
        /// </summary>
        public IOnlinePlayerData getPlayerData();
    }
}
