/*
 * Server-side money changes for networked players. The amount is added to each player's online
 * data, which is then passed to the base registry's update.
 */
using System.Collections.Generic;
using Mirror;
using Quantum.Seed.Modules.Player;
using Quantum.Seed.Modules.Player.Data;
using UnityEngine;

namespace Aquaponics.Player
{
	public class HFSPlayerRegistry : PlayerRegistryLogic
	{
		[Server]
		protected virtual void server_updateMoney(List<NetworkIdentity> _players, int _addedMoney)
		{
			foreach (NetworkIdentity _player in _players)
			{
				server_updateMoney(_player, _addedMoney);
			}
		}

		protected void server_updateMoney(NetworkIdentity _player, int _money)
		{
			// Identities without an IOnlinePlayer component are skipped silently. For the rest,
			// _money is added to the current amount, not set as the new value.
			if (((Component)_player).GetComponent<IOnlinePlayer>() == null)
			{
				return;
			}
			IOnlinePlayerData playerData = ((Component)_player).GetComponent<IOnlinePlayer>().getPlayerData();
			int num = playerData.toHFS().getMoney() + _money;
			playerData.toHFS().setMoney(num);
			update((Quantum.Core.Data.Transient.ITransient)playerData, true);
		}
	}
}
