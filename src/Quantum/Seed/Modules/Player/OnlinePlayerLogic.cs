using System;
using Mirror;
using Newtonsoft.Json.Linq;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Player.Data;
using UnityEngine;

namespace Quantum.Seed.Modules.Player
{
    /// <summary>
    /// The networked player. The server makes its online data with the player factory and shares
    /// it through a SyncVar; the local player's client fills it from the offline data
    /// (cmd_updatePlayerData).
    /// </summary>
    public class OnlinePlayerLogic : QuantumNetworkBehaviour, IOnlinePlayer
    {
        /// <summary>
        /// Raised once the local client's own player has started.
        /// </summary>
        public static event Action<IOnlinePlayer> Client_OnStartLocalPlayer;

        public event Action<IOnlinePlayerData, IOnlinePlayerData> Client_OnPlayerDataChanged;

        /// <summary>
        /// The hook raises Client_OnPlayerDataChanged; a change is sent by giving a new reference.
        /// </summary>
        [SyncVar(hook = nameof(onPlayerDataChanged))] private ITransient playerData;

        public override void OnStartServer()
        {
            base.OnStartServer();
            PlayerManagerLogic playerManager = Seed.Facades.Seed.Player as PlayerManagerLogic;
            PlayerFactory playerFactory = playerManager != null ? playerManager.getPlayerFactory() : new PlayerFactory();
            server_setPlayerData((ITransient)playerFactory.createOnlinePlayerData());
        }

        public override void OnStopServer()
        {
            base.OnStopServer();
            // The record lives as long as the player; it is never saved.
            playerData?.destroy(false);
        }

        public override void OnStartLocalPlayer()
        {
            base.OnStartLocalPlayer();
            Client_OnStartLocalPlayer?.Invoke(this);
        }

        public IOnlinePlayerData getPlayerData()
        {
            return playerData as IOnlinePlayerData;
        }

        [Server]
        public void server_setPlayerData(ITransient _playerData)
        {
            playerData = _playerData;
        }

        /// <summary>
        /// The owner's data (a toMultiplayerJson) is written over the server's record, which is
        /// then shared with every client.
        /// </summary>
        [Command]
        public void cmd_updatePlayerData(string _multiplayerJson)
        {
            if (playerData == null)
            {
                return;
            }
            JObject data = JObject.Parse(_multiplayerJson);
            foreach (JProperty property in data.Properties())
            {
                if (property.Name == "id" || property.Name == "persistent_id")
                {
                    continue;
                }
                playerData.setAttribute(property.Name, property.Value);
            }
            server_setPlayerData(playerData.changeInstanceReference());
        }

        private void onPlayerDataChanged(ITransient _oldData, ITransient _newData)
        {
            Client_OnPlayerDataChanged?.Invoke(_oldData as IOnlinePlayerData, _newData as IOnlinePlayerData);
        }
    }
}
