/*
 * Adds money, selling prices, store flags and employee priorities on top of the base player
 * manager. Every value is read from and written to the offline player data. Each setter runs only
 * when loaded is true, writes the offline record, and then calls updateOnlinePlayerData. Getters
 * return fixed defaults while nothing is loaded. Two subscriber lists receive callbacks: money
 * listeners after setMoney, general listeners after updateOfflinePlayerData.
 */
using System;
using System.Collections.Generic;
using Hydroponic.EmployeeSystem;
using Newtonsoft.Json.Linq;
using Quantum.Seed.Modules.Player;
using Quantum.Seed.Modules.Player.Data;

namespace Aquaponics.Player
{
	public class HFSPlayerManager : PlayerManagerLogic, IHFSPlayerManager, IPlayerManager
	{
		private List<IHFSPlayerManagerSubscriber> subscribers = new List<IHFSPlayerManagerSubscriber>();

		private List<IHFSPlayerMoneySubscriber> moneyUpdateSubscribers = new List<IHFSPlayerMoneySubscriber>();

		public void subscribe(IHFSPlayerManagerSubscriber _subscriber)
		{
			// Duplicates are ignored, so a subscriber gets at most one callback per notification.
			if (!subscribers.Contains(_subscriber))
			{
				subscribers.Add(_subscriber);
			}
		}

		public void unsubscribe(IHFSPlayerManagerSubscriber _subscriber)
		{
			if (subscribers.Contains(_subscriber))
			{
				subscribers.Remove(_subscriber);
			}
		}

		private void notifySubscriber()
		{
			// Null entries are pruned before the loop. Callbacks must not subscribe or unsubscribe
			// during the loop, because changing a List inside foreach throws.
			subscribers.RemoveAll((IHFSPlayerManagerSubscriber t) => t == null);
			foreach (IHFSPlayerManagerSubscriber subscriber in subscribers)
			{
				subscriber.onHFSPlayerManagerChanged(this);
			}
		}

		public void subscribeMoneyUpdate(IHFSPlayerMoneySubscriber _subscriber)
		{
			if (!moneyUpdateSubscribers.Contains(_subscriber))
			{
				moneyUpdateSubscribers.Add(_subscriber);
			}
		}

		public void unsubscribeMoneyUpdate(IHFSPlayerMoneySubscriber _subscriber)
		{
			if (moneyUpdateSubscribers.Contains(_subscriber))
			{
				moneyUpdateSubscribers.Remove(_subscriber);
			}
		}

		private void notifyMoneySubscriber()
		{
			moneyUpdateSubscribers.RemoveAll((IHFSPlayerMoneySubscriber t) => t == null);
			foreach (IHFSPlayerMoneySubscriber moneyUpdateSubscriber in moneyUpdateSubscribers)
			{
				moneyUpdateSubscriber.onHFSPlayerMoneyChanged(this);
			}
		}

		public override JObject getCompleteUserData()
		{
			JObject completeUserData = base.getCompleteUserData();
			// JObject.Add throws if the key already exists, so this relies on the base result
			// having no money entry yet.
			completeUserData.Add("money", (JToken)getMoney());
			return completeUserData;
		}

		public void updateMoney(int _addedMoney)
		{
			// For example, money 500 and _addedMoney -120 gives setMoney(380). While nothing is
			// loaded, getMoney returns 0 and setMoney does nothing, so the call has no effect.
			int num = getMoney() + _addedMoney;
			setMoney(num);
		}

		public void setMoney(int _money)
		{
			if (loaded)
			{
				// The offline record is written first so updateOnlinePlayerData sees the new
				// amount, and money subscribers are notified last.
				playerFactory.getOfflinePlayerData().toHFS().setMoney(_money);
				updateOnlinePlayerData();
				notifyMoneySubscriber();
			}
		}

		public int getMoney()
		{
			if (!loaded)
			{
				return 0;
			}
			return playerFactory.getOfflinePlayerData().toHFS().getMoney();
		}

		public void setLastSellingPrice(int _commodityPersistentId, int _price)
		{
			if (loaded)
			{
				playerFactory.getOfflinePlayerData().toHFS().setLastSellingPrice(_commodityPersistentId, _price);
				updateOnlinePlayerData();
			}
		}

		public int getLastSellingPrice(int _commodityPersistentId)
		{
			if (!loaded)
			{
				return -1;
			}
			return playerFactory.getOfflinePlayerData().toHFS().getLastSellingPrice(_commodityPersistentId);
		}

		public bool isStoreOpen()
		{
			if (!loaded)
			{
				return false;
			}
			return playerFactory.getOfflinePlayerData().toHFS().isStoreOpen();
		}

		public void setStoreOpen(bool _open)
		{
			if (loaded)
			{
				playerFactory.getOfflinePlayerData().toHFS().setStoreOpen(_open);
				updateOnlinePlayerData();
			}
		}

		public bool isStoreSignOpen()
		{
			if (!loaded)
			{
				return false;
			}
			return playerFactory.getOfflinePlayerData().toHFS().isStoreSignOpen();
		}

		public void setStoreSignOpen(bool _open)
		{
			if (loaded)
			{
				playerFactory.getOfflinePlayerData().toHFS().setStoreSignOpen(_open);
				updateOnlinePlayerData();
			}
		}

		public void setEmployeePrioritizeStats(int _employeePersistentId, List<EEmployeeFarmerStats> _employeePrioritizeStats, List<bool> _activePriorities)
		{
			if (loaded)
			{
				playerFactory.getOfflinePlayerData().toHFS().setEmployeePrioritizeStats(_employeePersistentId, _employeePrioritizeStats, _activePriorities);
				updateOnlinePlayerData();
			}
		}

		public List<bool> getEmployeeActivePriorities(int _employeePersistentId)
		{
			if (!loaded)
			{
				// Before loading, callers get the default lists for EEmployeeFarmerStats.None, not
				// null.
				return EEmployeeFarmerStats.None.getDefaultActivePriorities();
			}
			return playerFactory.getOfflinePlayerData().toHFS().getEmployeeActivePriorities(_employeePersistentId);
		}

		public List<EEmployeeFarmerStats> getEmployeePrioritizeStats(int _employeePersistentId)
		{
			if (!loaded)
			{
				return EEmployeeFarmerStats.None.getDefaultPrioritize();
			}
			return playerFactory.getOfflinePlayerData().toHFS().getEmployeePrioritizeStats(_employeePersistentId);
		}

		public override void updateOfflinePlayerData(IOnlinePlayerData _onlinePlayerData)
		{
			base.updateOfflinePlayerData(_onlinePlayerData);
			// General subscribers are notified only after the base update has finished.
			notifySubscriber();
		}
	}
}
