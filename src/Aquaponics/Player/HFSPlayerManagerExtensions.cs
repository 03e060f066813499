/*
 * Casts the base player manager and player data interfaces to their HFS interfaces using as, so
 * the result is null, not an exception, when the object lacks the HFS interface.
 */
using Quantum.Seed.Modules.Player;
using Quantum.Seed.Modules.Player.Data;

namespace Aquaponics.Player
{
	public static class HFSPlayerManagerExtensions
	{
		public static IHFSPlayerManager toHFS(this IPlayerManager _playerManager)
		{
			return _playerManager as IHFSPlayerManager;
		}

		public static IHFSOfflinePlayerData toHFS(this IOfflinePlayerData _offlinePlayerData)
		{
			return _offlinePlayerData as IHFSOfflinePlayerData;
		}

		public static IHFSOnlinePlayerData toHFS(this IOnlinePlayerData _onlinePlayerData)
		{
			return _onlinePlayerData as IHFSOnlinePlayerData;
		}
	}
}
