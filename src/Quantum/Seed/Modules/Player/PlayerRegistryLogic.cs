using Mirror;
using Quantum.Core.Data.Transient;

namespace Quantum.Seed.Modules.Player
{
    /// <summary>
    /// The server's view of the players' online data: a changed record is handed back to the
    /// player it belongs to, which shares it with the clients.
    /// </summary>
    public class PlayerRegistryLogic
    {
        /// <summary>
        /// Finds the spawned player whose online data this is (same type and id). With
        /// _sendToClients the player gets the record as a new reference, so its SyncVar sends it
        /// and every client's Client_OnPlayerDataChanged runs; otherwise only the server's copy
        /// changed. Returns the player, or null when no player holds this record.
        /// </summary>
        [Server]
        public OnlinePlayerLogic update(ITransient _playerData, bool _sendToClients)
        {
            if (_playerData == null)
            {
                return null;
            }
            foreach (NetworkIdentity identity in NetworkServer.spawned.Values)
            {
                if (identity == null || !identity.TryGetComponent(out OnlinePlayerLogic onlinePlayer))
                {
                    continue;
                }
                ITransient current = onlinePlayer.getPlayerData() as ITransient;
                if (current == null || current.GetType() != _playerData.GetType() || current.getId() != _playerData.getId())
                {
                    continue;
                }
                if (_sendToClients)
                {
                    onlinePlayer.server_setPlayerData(_playerData.changeInstanceReference());
                }
                return onlinePlayer;
            }
            return null;
        }
    }
}
