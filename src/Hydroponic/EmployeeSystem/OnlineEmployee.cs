/*
 * Links a spawned employee object to its data record and runs its current action on the server.
 * The inventory sets the data and the listener before network spawn. After that, Update ticks the
 * active action each server frame, and actions report back through notifyProgressAction or
 * onActionDone, which forward to the listener. Animation changes reach clients as RPCs. Only one
 * action is live at a time, so doAction cancels the previous action before starting a new one.
 */
using System.Collections.Generic;
using Aquaponics.Character;
using Aquaponics.Npc;
using Mirror;
using Newtonsoft.Json.Linq;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;
using Quantum.Utils;
using UnityEngine;

namespace Hydroponic.EmployeeSystem
{
	public class OnlineEmployee : QuantumNetworkBehaviour, IOnlineEmployee
	{
		[SerializeField] 
		private EmployeeUIStatus employeeUIStatus = default;

		[SerializeField]
		private NpcMovement npcMovement;
		
		
		private ITransient data;
		private ICharacter character;
		
		private IEmployeeAction currentAction = null;
		private IEmployeeListener employeeListener;

		protected override void onAwake()
		{
			base.onAwake();

			// Set in onAwake, so synchronised state flows from the server to clients from the
			// start.
			this.syncDirection = SyncDirection.ServerToClient;
		}

		protected override void onStart()
		{
			base.onStart();
			
			// The character is looked up in children at start, and the movement component and both
			// animation RPCs depend on it.
			this.character = this.GetComponentInChildren<ICharacter>();
			this.npcMovement.setCharacter(
					_character: this.character
				);
		}

		public override void OnStartServer()
		{
			base.OnStartServer();
			
			
			// OnlineEmployeeInventory sets the listener before calling NetworkServer.Spawn, which
			// is what allows this call on server start.
			this.employeeListener.onEmployeeStartServer(
					_onlineEmployee: this
				);
		}

		// ====================================================================== //
		
		private void Update()
		{
			// Actions run only on the server. Clients see their results only through RPCs and
			// synchronised data.
			if (!this.isServer)
			{
				return;
			}

			if (
				this.currentAction != null 
				&&
				this.currentAction.isStarted()
			)
			{
				this.currentAction.continueAction(
						_deltaTime: Time.deltaTime
					);
			}
		}
		
		// ===================================================================== //
		
		#region PUBLIC METHODS

		
		public void setEmployeeListener(IEmployeeListener _employeeListener)
		{
			this.employeeListener = _employeeListener;
		}
		
		public IEmployeeTransient getData()
		{
			return (IEmployeeTransient) this.data;
		}
		

		public int getId()
		{
			// Returns -1 while no data has been assigned.
			return this.data?.getId() ?? -1;
		}

		public EEmployeeWorkType getActiveRole()
		{
			return this.getData().getActiveRole();
		}
        
		private void onDataChanged(
			ITransient _oldData, 
			ITransient _newData
		)
		{
			// Runs on the server from server_setData. A null new record clears the label.
			if (this.employeeUIStatus != null)
				this.employeeUIStatus.updateUIStatus(
						(IEmployeeTransient) _newData
					);
		}

		[Server]
		public void server_setData(
			IEmployeeTransient _data
		)
		{
			ITransient old = this.data;
			this.data = _data;
			this.onDataChanged(
					_oldData: old,
					_newData: data
				);
		}

		/// <summary>
		/// Idle maps to Sad. Every working task listed maps to Working, and any other action, such
		/// as Move or Rest, gives None, so the RPCs skip it.
		/// </summary>
		private EAnimationParameter getActionAnimation(
			EEmployeeAction _action
		)
		{
			switch (_action)
			{
				case EEmployeeAction.Idle:
					return EAnimationParameter.Sad;

				case EEmployeeAction.BuildGrowbed:
				case EEmployeeAction.TakeBox:
				case EEmployeeAction.DeploySeed:
				case EEmployeeAction.RemoveInfectedCommodity:
				case EEmployeeAction.TakeHarvestBox:
				case EEmployeeAction.HarvestCommodity:
				case EEmployeeAction.DeployHarvestBox:
					return EAnimationParameter.Working;
			}

			return EAnimationParameter.None;
		}

		[ClientRpc]
		public void rpc_startActionAnimation(
			EEmployeeAction _action
		)
		{
			EAnimationParameter animationParameter =
				this.getActionAnimation(_action);
			if (animationParameter != EAnimationParameter.None)
			{
				this.character.playAnimation(
						_animation: animationParameter
					);
			}
		}

		[ClientRpc]
		public void rpc_stopActionAnimation(
			EEmployeeAction _action
		)
		{
			EAnimationParameter animationParameter =
				this.getActionAnimation(_action);
			if (animationParameter != EAnimationParameter.None)
			{
				this.character.stopAnimation(
						_animation: animationParameter
					);
			}
		}

		public NpcMovement getNpcMovement()
		{
			return this.npcMovement;
		}

		public ICharacter getCharacter()
		{
			return this.character;
		}

		public void doAction(
			EEmployeeAction _action, 
			JObject _params
		)
		{
			// Cancelling first stops the old action's animation before the replacement takes over
			// the single currentAction slot.
			if (null != this.currentAction)
			{
				this.currentAction.cancelAction();
			}
			
			this.currentAction = EmployeeActionFactory.getNewAction(
					_employee: this,
					_action: _action,
					_params: _params
				);

			// Started right away, so the next server Update begins ticking it.
			this.currentAction.startAction();
		}

		public IEmployeeActionTransient getNextAction()
		{
			return this.getData().getNextAction();
		}

		public void notifyProgressAction(
			EEmployeeAction _action,
			JObject _params
		)
		{
			this.employeeListener.onEmployeeProgressAction(
				_onlineEmployee: this,
				_action: _action,
				_params: _params
			);
		}

		
		/// <summary>
		/// A stat is inverted before scaling. For Maintenance, for example, a stat of 80 becomes
		/// 20, and getConvertedScale gets that value with the 0 to 100 stat range and the 1 to 3
		/// second time range.
		/// </summary>
		public float getFarmerWorkTime(
			EEmployeeFarmerStats _farmerStats
		)
		{
			int stat = this.getData().getFarmerStats(
					_farmerStat: _farmerStats
				);

			int revertedStats = EmployeeConstants.MAX_STAT - stat;
			
			float minTime = EmployeeConstants.getFarmerMinTime(
					_farmerStats: _farmerStats
				);

			float maxTime = EmployeeConstants.getFarmerMaxTime(
					_farmerStats: _farmerStats
				);
			
			return FormulaUtils.getConvertedScale(
					_inValue: revertedStats,
					_inMinValue: EmployeeConstants.MIN_STAT,
					_inMaxValue: EmployeeConstants.MAX_STAT,
					_outMinValue: minTime,
					_outMaxValue: maxTime
				);
		}

		
		public int getContractDays()
		{
			return this.getData()
				.getContractDays();
		}

		public List<EEmployeeFarmerStats> getPrioritizeTask()
		{
			return this.getData()
				.getPrioritizeStats();
		}

		public List<bool> getActivePriorities()
		{
			return this.getData()
				.getActivePriorities();
		}

		public bool isFired()
		{
			return this.getData()
				.isFired();
		}

		// =================================================================== //
		// CALLBACK FROM EMPLOYEE ACTIONS
		public void onActionDone(EEmployeeAction _action)
		{
			// cancelAction stops any action animation. currentAction is then cleared, so Update
			// stops ticking until the listener issues a new doAction.
			this.currentAction.cancelAction();
			this.currentAction = null;
			this.employeeListener.onEmployeeDoneAction(
				_onlineEmployee: this,
				_lastAction: _action
			);
		}
		#endregion PUBLIC METHODS
	}
}
