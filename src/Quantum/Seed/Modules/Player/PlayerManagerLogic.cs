using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.Player.Data;
using Mirror;

namespace Quantum.Seed.Modules.Player
{
    /// <summary>
    /// The local player's data. Writes go to the offline record (the save) and are then copied to
    /// the local player's online record; changes the server makes to that online record come back
    /// into the offline one (updateOfflinePlayerData). Nothing is read or written before load().
    /// </summary>
    public class PlayerManagerLogic : MonoObject, IPlayerManager
    {
        protected bool loaded;

        protected PlayerFactory playerFactory;

        protected PlayerRegistryLogic playerRegistry;

        private OnlinePlayerLogic localPlayer;

        /// <summary>
        /// Gives the manager the game's factory and registry (the Seed does it when it makes the
        /// manager).
        /// </summary>
        public void setup(PlayerFactory _playerFactory, PlayerRegistryLogic _playerRegistry)
        {
            playerFactory = _playerFactory;
            playerRegistry = _playerRegistry;
        }

        public PlayerFactory getPlayerFactory()
        {
            return playerFactory;
        }

        /// <summary>
        /// Takes the saved offline record, or makes a new one, and follows the local player from
        /// its start (or at once if it has started already). Loading twice does nothing.
        /// </summary>
        public virtual void load()
        {
            if (loaded)
            {
                return;
            }
            playerFactory.createOfflinePlayerData();
            loaded = true;
            OnlinePlayerLogic.Client_OnStartLocalPlayer += onStartLocalPlayer;
            if (NetworkClient.localPlayer != null && NetworkClient.localPlayer.TryGetComponent(out OnlinePlayerLogic startedPlayer))
            {
                onStartLocalPlayer(startedPlayer);
            }
        }

        /// <summary>
        /// Stops following the local player; the records stay until the transients are cleared.
        /// </summary>
        public virtual void unload()
        {
            OnlinePlayerLogic.Client_OnStartLocalPlayer -= onStartLocalPlayer;
            if (localPlayer != null)
            {
                localPlayer.Client_OnPlayerDataChanged -= onLocalPlayerDataChanged;
            }
            localPlayer = null;
            loaded = false;
        }

        public string getPlayerName()
        {
            return loaded ? playerFactory.getOfflinePlayerData().getPlayerName() : "";
        }

        public void setPlayerName(string _playerName)
        {
            if (!loaded)
            {
                return;
            }
            playerFactory.getOfflinePlayerData().setPlayerName(_playerName);
            updateOnlinePlayerData();
        }

        public string getSteamName()
        {
            return loaded ? playerFactory.getOfflinePlayerData().getSteamName() : "";
        }

        /// <summary>
        /// The player's identity as the trackers send it.
        /// </summary>
        public virtual JObject getCompleteUserData()
        {
            IOfflinePlayerData offlinePlayerData = playerFactory.getOfflinePlayerData();
            return new JObject
            {
                [PlayerDataKey.UUID] = offlinePlayerData.getUuid(),
                [PlayerDataKey.PLAYER_NAME] = offlinePlayerData.getPlayerName(),
                [PlayerDataKey.STEAM_ID] = offlinePlayerData.getSteamId(),
                [PlayerDataKey.STEAM_NAME] = offlinePlayerData.getSteamName(),
            };
        }

        /// <summary>
        /// Sends the offline record's shared attributes to the local player's online record; does
        /// nothing while there is no local player.
        /// </summary>
        public void updateOnlinePlayerData()
        {
            if (!loaded || localPlayer == null)
            {
                return;
            }
            ITransient offlinePlayerData = (ITransient)playerFactory.getOfflinePlayerData();
            localPlayer.cmd_updatePlayerData(offlinePlayerData.toMultiplayerJson().ToString(Formatting.None));
        }

        /// <summary>
        /// Copies the attributes of the local player's online record into the offline record.
        /// </summary>
        public virtual void updateOfflinePlayerData(IOnlinePlayerData _onlinePlayerData)
        {
            if (!loaded || _onlinePlayerData == null)
            {
                return;
            }
            ITransient offlinePlayerData = (ITransient)playerFactory.getOfflinePlayerData();
            foreach (JProperty property in ((ITransient)_onlinePlayerData).toMultiplayerJson().Properties())
            {
                if (property.Name == "id" || property.Name == "persistent_id")
                {
                    continue;
                }
                offlinePlayerData.setAttribute(property.Name, property.Value);
            }
        }

        private void onStartLocalPlayer(IOnlinePlayer _onlinePlayer)
        {
            if (localPlayer != null)
            {
                localPlayer.Client_OnPlayerDataChanged -= onLocalPlayerDataChanged;
            }
            localPlayer = _onlinePlayer as OnlinePlayerLogic;
            if (localPlayer == null)
            {
                return;
            }
            localPlayer.Client_OnPlayerDataChanged += onLocalPlayerDataChanged;
            updateOnlinePlayerData();
        }

        private void onLocalPlayerDataChanged(IOnlinePlayerData _oldData, IOnlinePlayerData _newData)
        {
            updateOfflinePlayerData(_newData);
        }

        private void OnDestroy()
        {
            unload();
        }
    }
}
