/*
 * Shows a player's uuid, name and Steam fields as text on a world-space label and, once one is
 * supplied, on a screen text. It subscribes to player-data changes in Awake, and setPlayerNameText
 * stores the screen text and fills it straight away with the current data.
 */
using Quantum.Core.Objects;
using Quantum.Seed.Modules.Player;
using Quantum.Seed.Modules.Player.Data;
using TMPro;
using UnityEngine;

namespace Sandbox.DataRelation
{
    public class PlayerInfoMessage : QuantumNetworkBehaviour
    {
        [SerializeField] private TMP_Text spatialPlayerNameText;
        
        private TMP_Text playerNameText;
        private IOnlinePlayer onlinePlayer;
        protected override void Awake()
        {
            base.Awake();
            onlinePlayer = GetComponent<IOnlinePlayer>();
            onlinePlayer.Client_OnPlayerDataChanged += onPlayerDataChanged;
        }

        private void onPlayerDataChanged(IOnlinePlayerData _oldData, IOnlinePlayerData _playerData)
        {
            // Null-conditional calls yield null, which interpolation turns into empty text, so a
            // null record still gives four labelled lines.
            string text = $"Uuid: {_playerData?.getUuid()}\nPlayerName: {_playerData?.getPlayerName()}\nSteamId: {_playerData?.getSteamId()}\nSteamName: {_playerData?.getSteamName()}";
            
            // Stays null until setPlayerNameText is called, so until then only the world-space
            // label is updated.
            if (playerNameText != null)
            {
                playerNameText.text = text;
            }
            
            if (spatialPlayerNameText != null)
            {
                spatialPlayerNameText.text = text;
            }
        }

        public void setPlayerNameText(TMP_Text _text)
        {
            playerNameText = _text;

            IOnlinePlayerData onlinePlayerData = onlinePlayer.getPlayerData();
            if (onlinePlayerData != null)
            {
                // Renders the data at once, because no change event may fire after this text is
                // assigned; the old-data argument is null.
                onPlayerDataChanged(null, onlinePlayerData);
            }
        }
    }
}
