/*
 * Keeps a player's identity as string attributes of a transient, under the PlayerDataKey names. In
 * setup() it lists which attributes go to other players. Each getter reads its attribute as a
 * string. Only the player name has a setter in this class.
 */
using System.Collections.Generic;
using Quantum.Core.Data.Transient;

namespace Quantum.Seed.Modules.Player.Data
{
    /// <summary>
    /// Player data as a transient. By default only the identity attributes travel to other
    /// players; subclasses list their own keys in setup().
    /// </summary>
    public abstract class BasePlayerData<T> : Transient<T>, IPlayerData where T : ITransient, new()
    {
        protected override void setup()
        {
            base.setup();
            // These four keys are the ones this class reads. The other PlayerDataKey names, such
            // as money and the store and employee keys, are not in this list.
            setMultiplayerAttributeKeys(new List<string>
            {
                PlayerDataKey.STEAM_ID,
                PlayerDataKey.STEAM_NAME,
                PlayerDataKey.PLAYER_NAME,
                PlayerDataKey.UUID,
            });
        }

        public string getUuid()
        {
            return getAttribute<string>(PlayerDataKey.UUID);
        }

        public string getPlayerName()
        {
            return getAttribute<string>(PlayerDataKey.PLAYER_NAME);
        }

        public void setPlayerName(string _playerName)
        {
            setAttribute(PlayerDataKey.PLAYER_NAME, _playerName);
        }

        public string getSteamId()
        {
            return getAttribute<string>(PlayerDataKey.STEAM_ID);
        }

        public string getSteamName()
        {
            return getAttribute<string>(PlayerDataKey.STEAM_NAME);
        }
    }
}
