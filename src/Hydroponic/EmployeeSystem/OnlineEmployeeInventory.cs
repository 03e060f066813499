/*
 * Keeps the inventory of employee records and the server-spawned employee objects in step. A map
 * from record id to spawned employee links the two. Adding a record spawns its prefab, and each
 * update pushes the new data to the live object. Firing destroys the object and removes the
 * record. The other server methods follow one pattern: find a record by persistent id, change it,
 * write it back with update, then tell the listener when the employee is spawned.
 */
using System.Collections.Generic;
using System.Linq;
using Mirror;
using Newtonsoft.Json.Linq;
using Quantum.Core;
using Quantum.Core.Data;
using Quantum.Core.Data.Transient;
using Quantum.Seed.Modules.Inventory;
using Quantum.Utils;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hydroponic.EmployeeSystem
{
	public class OnlineEmployeeInventory : LocalInventorySystem
	{
		/// <summary>
		/// Keyed by the record's id, not its persistent id, so lookups by persistent id go through
		/// the item list first.
		/// </summary>
		private readonly Dictionary<int, IOnlineEmployee> spawnedObjects 
			= new Dictionary<int, IOnlineEmployee>();
		
		private IDatabaseEmployee databaseEmployee;
		private IEmployeeListener employeeListener;

		public void setDatabaseEmployee(
			IDatabaseEmployee _databaseEmployee
		)
		{
			this.databaseEmployee = _databaseEmployee;
		}
		
		
		public void setEmployeeListener(
			IEmployeeListener _employeeListener
		)
		{
			this.employeeListener = _employeeListener;
		}
		
		// ====================================================================== //
		public bool server_fireEmployee(
			ITransient _transient
		)
		{
			// The spawned object is destroyed before the record is removed, while its id can still
			// be read. A null argument returns false.
			if (_transient != null) 
			{
				this.server_removeEmployee(_item: _transient);
				return this.remove(
					_item: _transient,
					_destroyItem: true,
					_destroyRelations: true
				);
			}

			return false;
		}

		private void server_removeEmployee(ITransient _item)
		{
			int id = _item.getId();
			
			// A record that was never spawned is skipped quietly.
			if (this.spawnedObjects.ContainsKey(key: id))
			{
				NetworkServer.Destroy(
						obj: this.spawnedObjects[key: id].getGameObject()
					);
				
				this.spawnedObjects.Remove(key: id);
			}
		}
		
		public override void add(
			ITransient _item, 
			bool _sendRelations
		)
		{
			base.add(
				_item: _item,
				_sendRelations: _sendRelations
			);

			// Every add spawns a networked object, including each record added by loadEmployees.
			this.server_deployEmployee(
					_item: _item
				);
		}

		[Server]
		private void server_deployEmployee(
			ITransient _item
		)
		{
			IEmployeeTransient employee =
				(IEmployeeTransient) _item;
			
			int employeePersistentId = employee.getPersistentId();

			// The prefab is chosen by persistent id, so it depends on the employee type rather
			// than the individual record.
			GameObject employeeObj =
				this.databaseEmployee.getPrefab(
					_persistentId: employeePersistentId
				);

			// Spawn the employee
			Vector3 position = employee.getPosition();
			Quaternion rotation = employee.getRotation();
			GameObject go = Object.Instantiate(
					original: employeeObj, 
					position: position,
					rotation: rotation
				);
			
			// Data and listener are set before NetworkServer.Spawn, so OnStartServer already has
			// the listener it calls.
			OnlineEmployee onlineEmployee = go.GetComponent<OnlineEmployee>();
			onlineEmployee.server_setData(
				_data: employee
			);
			onlineEmployee.setEmployeeListener(
					_employeeListener: this.employeeListener
				);
			
			this.spawnedObjects[employee.getId()] = onlineEmployee;
			
			// A null owner connection leaves the object owned by the server.
			NetworkServer.Spawn(
				obj: go,
				ownerConnection: null
			);
		}
		
		public override ITransient update(
			ITransient _item, 
			bool _sendRelations
		)
		{
			ITransient updatedData = base.update(
					_item: _item,
					_sendRelations: _sendRelations
				);
			
			// The result of the base update is pushed to the live object, so the base must return
			// an employee record.
			this.server_updateOnlineEmployee(
					_itemData: (IEmployeeTransient) updatedData
				);

			return updatedData;
		}
		
		
		private void server_updateOnlineEmployee(
			IEmployeeTransient _itemData
		)
		{
			int dataId = _itemData.getId();

			if (this.spawnedObjects.TryGetValue(
					key: dataId,
					value: out IOnlineEmployee employee
				))
			{
				employee.server_setData(_employeeTransient: _itemData);
			}
		}

		public void server_doAction(
			IOnlineEmployee _employee, 
			EEmployeeAction _newAction, 
			JObject _params
		)
		{
			IEmployeeTransient employeeTransient =
				_employee.getData();

			// The chosen action is written to the record and saved before it starts, so
			// isEmployeeIdle already sees the new current action.
			employeeTransient.setCurrentAction(_action: _newAction);

			employeeTransient = (IEmployeeTransient) this.update(
					_item: employeeTransient,
					_sendRelations: true
				);
			
			_employee.doAction(
					_action: _newAction,
					_params: _params
				);
		}

		public void server_enqueueAction(
			IOnlineEmployee _employee, 
			EEmployeeAction _newAction, 
			JObject _params
		)
		{
			IEmployeeTransient employeeTransient =
				_employee.getData();

			// Only queues the action in the record and saves it. Nothing runs until the action is
			// taken from the queue and passed to server_doAction.
			employeeTransient.enqueueAction(
					_action: _newAction,
					_params: _params
				);

			employeeTransient =
				(IEmployeeTransient) this.update(
					_item: employeeTransient,
					_sendRelations: true
				);
		}

		public bool isEmployeeIdle(IOnlineEmployee _employee)
		{
			IEmployeeTransient employeeTransient =
				_employee.getData();

			EEmployeeAction currentAction = employeeTransient.getCurrentAction();
			if (
				currentAction == EEmployeeAction.Idle
				|| currentAction == EEmployeeAction.None
			)
			{
				return true;
			}

			// A moving employee counts as idle when the queue is empty or holds Idle or None next.
			// For example, Move followed by TakeBox is busy, while Move with nothing queued is
			// idle.
			if (currentAction == EEmployeeAction.Move)
			{
				var nextAction = employeeTransient.peekNextAction();
				var nextActionType = nextAction?.getAction() ?? EEmployeeAction.None;

				if (
					nextActionType == EEmployeeAction.None
					|| nextActionType == EEmployeeAction.Idle
				)
				{
					return true;
				}
			}

			return false;
		}

		public List<IOnlineEmployee> server_getIdleEmployees()
		{
			List<IOnlineEmployee> result = new List<IOnlineEmployee>();
			// Only spawned employees are checked, so records without a live object are never
			// returned.
			foreach (KeyValuePair<int,IOnlineEmployee> kvp in this.spawnedObjects)
			{
				if (this.isEmployeeIdle(kvp.Value))
				{
					result.Add(kvp.Value);
				}
			}

			return result;
		}

		public bool server_isEmployeeExists(int _persistentId)
		{
			List<ITransient> items = this.getItems();
			foreach (ITransient item in items)
			{
				if (item.getPersistentId() == _persistentId)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns the first record with a matching persistent id, or null if there is none.
		/// </summary>
		private ITransient getItemByPersistentId(int _persistentId)
		{
			List<ITransient> items = this.getItems();
			foreach (ITransient item in items)
			{
				if (item.getPersistentId() == _persistentId)
				{
					return item;
				}
			}

			return null;
		}
		
		public void server_setActiveRole(
			int _persistentId,
			EEmployeeWorkType _activeWorkType
		)
		{
			ITransient item = this.getItemByPersistentId(
					_persistentId: _persistentId
				);
			
			IEmployeeTransient employeeTransient =
				(IEmployeeTransient) item;
			
			employeeTransient.setActiveRole(
					_activeRole: _activeWorkType
				);
			
			this.update(
				_item: employeeTransient,
				_sendRelations: true
			);

			// The role is saved even when no object is spawned, but the listener is told only for
			// a spawned employee.
			if (this.spawnedObjects.TryGetValue(
					key: item.getId(), 
					value: out IOnlineEmployee onlineEmployee
				))
			{
				this.employeeListener?.onEmployeeChangeRole(
						_employee: onlineEmployee
					);
			}
		}

		/// <summary>
		/// Adds every existing employee record, which spawns one object per record through add.
		/// </summary>
		public void loadEmployees()
		{
			foreach (
				EmployeeTransient employeeTransient
				in Transient<EmployeeTransient>.getInstances()
					.Values
					.ToList<ITransient>()
			)
			{
				this.add(
					_item: employeeTransient,
					_sendRelations: true
				);
			}
		}

		public IOnlineEmployee server_getEmployeeByPersistent(
			int _persistentId
		)
		{
			ITransient item = this.getItemByPersistentId(
					_persistentId: _persistentId
				);
			
			// Returns null when the record is missing or it has no spawned object.
			if (item != null && this.spawnedObjects.TryGetValue(
					key: item.getId(), 
					value: out IOnlineEmployee onlineEmployee
				))
			{
				return onlineEmployee;
			}

			return null;
		}

		public int server_getContractDays(int _persistentId)
		{
			ITransient item = this.getItemByPersistentId(
				_persistentId: _persistentId
			);

			if (item != null)
			{
				return
					((IEmployeeTransient) item).getContractDays();
			}

			// -1 is returned when no record matches.
			return -1;
		}

		public void server_decreaseContractDays()
		{
			List<ITransient> itemList = this.getItems();

			for (int i = itemList.Count - 1; i >= 0; i--)
			{
				IEmployeeTransient employeeTransient =
					(IEmployeeTransient) itemList[i];

				// Each record loses one day and is saved at once. A record at 0 days becomes -1,
				// which isEmployeeIdle ignores but isAnyContractEnded catches.
				employeeTransient.addContractDays(_days: -1);

				this.update(
					_item: employeeTransient,
					_sendRelations: true
				);
			}
		}

		public bool isAnyContractEnded()
		{
			// True only when some record has gone below zero days, so a contract at exactly 0
			// still counts as active.
			return
				this.getItems()
					.Exists(
						_item => 
							((IEmployeeTransient) _item)
								.getContractDays() < 0
					);
		}

		internal void server_updatePrioritize(
			int _employeePersistentId,
			List<EEmployeeFarmerStats> _employeePrioritizeStats,
			List<bool> _activePriorities
		)
		{
			ITransient item = this.getItemByPersistentId(
					_persistentId: _employeePersistentId
				);

			if (item != null)
			{
				IEmployeeTransient employeeTransient =
					(IEmployeeTransient) item;
				
				employeeTransient.setPrioritizeStats(
						_stats: _employeePrioritizeStats
					);
				
				employeeTransient.setActivePriorities(
						_getEmployeeActivePriorities: _activePriorities
					);

				this.update(
					_item: employeeTransient,
					_sendRelations: true
				);

				if (this.spawnedObjects.TryGetValue(
						key: employeeTransient.getId(),
						value: out IOnlineEmployee onlineEmployee
					))
				{
					// Priority changes use the same callback as role changes, so the listener
					// reacts to both in one way.
					this.employeeListener?.onEmployeeChangeRole(
							_employee: onlineEmployee
						);
				}
			}
		}

		public void server_setEmployeeFired(
			int _employeePersistentId,
			bool _fired
		)
		{
			ITransient item = this.getItemByPersistentId(
					_persistentId: _employeePersistentId
				);

			if (item != null)
			{
				IEmployeeTransient employeeTransient =
					(IEmployeeTransient) item;
				
				// This only sets the fired flag and saves it. The object stays spawned until
				// server_fireEmployee removes it.
				employeeTransient.setFired(
						_fired: _fired
					);

				this.update(
					_item: employeeTransient,
					_sendRelations: true
				);

				if (this.spawnedObjects.TryGetValue(
						key: employeeTransient.getId(),
						value: out IOnlineEmployee onlineEmployee
					))
				{
					this.employeeListener?.onEmployeeChangeFired(
							_employee: onlineEmployee
						);
				}
			}
		}
	}
}
