/*
 * Runs a networked cashier station that one player at a time can occupy. Clicking it enters
 * cashier mode: the player claims ownership through a server command, is moved to a fixed point,
 * and the outer collider is swapped for the colliders on the two machines. Button input on the
 * cash machine and the card machine goes to the server as a command and comes back as a client
 * RPC, so every client replays the same presses on its own views. The server hands over the sale
 * through setTransient, which makes clients redraw both displays. Exiting reverses the mode
 * changes and clears ownership.
 */
using Quantum.Core.Common;
using Aquaponics.Cashier.CashierMachine;
using Aquaponics.Cashier.CreditCardMachine;
using Aquaponics.FocusItemInteraction;
using Aquaponics.InteractableSystem;
using Aquaponics.Player;
using Mirror;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Aquaponics.Cashier
{
	public class CashierObject : QuantumNetworkBehaviour, ICashierMachineInputListener, ICreditCardMachineInputListener, IInteractableObjectListener
	{
		[SerializeField]
		private Transform playerPoint;

		[SerializeField]
		private CashierMachineView cashierMachine;

		[SerializeField]
		private CreditCardView creditCardMachine;

		private IInteractableObject interactableObject;

		/// <summary>
		/// Identity of the player occupying the cashier, or null when it is free. As a SyncVar it
		/// is copied from the server to clients, so enterCashierMode on any client can see that the
		/// cashier is already taken.
		/// </summary>
		[SyncVar]
		private NetworkIdentity owner;

		/// <summary>
		/// Starts as the empty SalesTransient made in onAwake, so getTransient has a value before
		/// the server assigns a real sale.
		/// </summary>
		private ITransient transient;

		private IListenerCashierObjectSubmitPayment listenerCashierSubmitPayment;

		public SalesTransient getTransient()
		{
			// Direct cast, so it throws InvalidCastException if the field holds any other
			// ITransient type.
			return (SalesTransient)transient;
		}

		[Server]
		public void setTransient(SalesTransient _transient)
		{
			transient = _transient;
			// The server-side field is set first, then the ClientRpc sends the sale so each client
			// redraws its displays from the copy it receives.
			rpcInitPaymentDisplay(_transient);
		}

		/// <summary>
		/// requiresAuthority = false lets any client claim or release the cashier; the new value
		/// then reaches all clients through the SyncVar.
		/// </summary>
		[Command(requiresAuthority = false)]
		private void cmdSetOwner(NetworkIdentity _owner)
		{
			owner = _owner;
		}

		public NetworkIdentity getOwner()
		{
			return owner;
		}

		public void setListenerCashierSubmitPayment(IListenerCashierObjectSubmitPayment _listener)
		{
			listenerCashierSubmitPayment = _listener;
		}

		protected override void onAwake()
		{
			base.onAwake();
			interactableObject = GetComponent<IInteractableObject>();
			interactableObject.setInteractableObjectListener(this);
			interactableObject.setFocusDistance(1.4f);
			// Empty sale with no data, later replaced by setTransient on the server.
			transient = Transient<SalesTransient>.make((Newtonsoft.Json.Linq.JObject)null, false);
		}

		public override void OnStartClient()
		{
			base.OnStartClient();
			synchronizeDisplay(getTransient());
		}

		protected override void onStart()
		{
			base.onStart();
			cashierMachine.setCashierMachineInputListener(this);
			creditCardMachine.setCreditCardMachineInputListener(this);
			// While nobody is at the cashier, only the outer collider is clickable; the machine
			// buttons stay disabled until enterCashierMode turns them on.
			setEnableColliderChilds(false);
			setEnableCollider(true);
			// Unsubscribed in OnDestroy, so the handler does not outlive this object.
			InputManager.Cashier.ExitCashier.started += OnExitCashier;
		}

		private void OnDestroy()
		{
			InputManager.Cashier.ExitCashier.started -= OnExitCashier;
		}

		public override void OnStartServer()
		{
			base.OnStartServer();
		}

		public void setDisplayStoreBalance(int _newBalance)
		{
			cashierMachine.setDisplayMoneyOnStoreBalance(_newBalance);
		}

		private void OnExitCashier(InputAction.CallbackContext context)
		{
			exitCashierMode();
		}

		private void setEnableColliderChilds(bool _enableColliderChilds)
		{
			cashierMachine.setEnableCollider(_enableColliderChilds);
			creditCardMachine.setEnableCollider(_enableColliderChilds);
		}

		private void setEnableCollider(bool _enableCollider)
		{
			interactableObject.enableCollider(_enableCollider);
		}

		[ClientRpc]
		public void rpcInitPaymentDisplay(ITransient _transient)
		{
			synchronizeDisplay(_transient);
		}

		private void synchronizeDisplay(ITransient _transient)
		{
			// A null transient still redraws, passing null so both machines show no sale.
			if (_transient == null)
			{
				initDisplay(null);
				return;
			}
			SalesTransient salesTransient = (SalesTransient)_transient;
			if (salesTransient != null)
			{
				initDisplay(salesTransient);
			}
		}

		private void initDisplay(SalesTransient _salesTransient)
		{
			// The cash machine becomes interactive only when the interactable is active and this
			// client's player is the owner; the card machine takes no such flag.
			cashierMachine.initDisplay(_salesTransient, interactableObject.isActive() && isLocalPlayerOwnCashier());
			creditCardMachine.initDisplay(_salesTransient);
		}

		private bool isLocalPlayerOwnCashier()
		{
			if (!owner)
			{
				return false;
			}
			NetworkIdentity localPlayer = Seed.NetworkManager.getLocalPlayer();
			if (!localPlayer)
			{
				return false;
			}
			// Compares netIds rather than object references.
			return owner.netId == localPlayer.netId;
		}

		/// <summary>
		/// Runs only on the client that submitted, since no command is sent. Both views are reset
		/// before the listener, if one is registered, is told about the payment.
		/// </summary>
		public void onCashierCompleteSubmit()
		{
			creditCardMachine.resetView();
			cashierMachine.resetView();
			listenerCashierSubmitPayment?.onCashierObjectSubmitPayment();
		}

		public CashierMachineView getCashierMachine()
		{
			return cashierMachine;
		}

		public CreditCardView getCreditCardMachine()
		{
			return creditCardMachine;
		}

		public void cashierMachine_OnResetGiven()
		{
			// The relay goes client to command to ClientRpc, so the sender also applies the reset
			// only after the server echoes it.
			cmdCashierMachineResetGiven();
		}

		[Command(requiresAuthority = false)]
		private void cmdCashierMachineResetGiven()
		{
			rpcCashierMachineResetGiven();
		}

		[ClientRpc]
		private void rpcCashierMachineResetGiven()
		{
			cashierMachine.resetGiven();
		}

		public void cashierMachine_OnDollarClicked(int _nominal)
		{
			// Same relay: the denomination goes through the server and every client, the sender
			// included, applies it to its cash machine.
			cmdCashierMachineDollarClicked(_nominal);
		}

		[Command(requiresAuthority = false)]
		private void cmdCashierMachineDollarClicked(int _nominal)
		{
			rpcCashierMachineDollarClicked(_nominal);
		}

		[ClientRpc]
		private void rpcCashierMachineDollarClicked(int _nominal)
		{
			cashierMachine.dollarClicked(_nominal);
		}

		public void cashierMachine_OnSubmit()
		{
			onCashierCompleteSubmit();
		}

		public void CreditCardMachine_OnSubmit()
		{
			onCashierCompleteSubmit();
		}

		public void CreditCardMachine_OnNumpadClicked(string _combinedAmount)
		{
			// The combined amount string is passed through unchanged to every client's card
			// machine.
			cmdCreditCardMachineOnNumpadClicked(_combinedAmount);
		}

		[Command(requiresAuthority = false)]
		private void cmdCreditCardMachineOnNumpadClicked(string _combinedAmount)
		{
			rpcCreditCardMachineOnNumpadClicked(_combinedAmount);
		}

		[ClientRpc]
		private void rpcCreditCardMachineOnNumpadClicked(string _combinedAmount)
		{
			creditCardMachine.onNumpadClicked(_combinedAmount);
		}

		/// <summary>
		/// Required by IInteractableObjectListener; focus changes need no action here.
		/// </summary>
		public void onFocus(float _distance)
		{
		}

		public void onLostFocus()
		{
		}

		public void onClick(EInteractionType _interactionType)
		{
			enterCashierMode();
		}

		public string getFocusedMessage()
		{
			return OverlayInfoCreator.getClickToEnterCashier();
		}

		private void enterCashierMode()
		{
			// Refuses whenever any owner is set on this client's copy of the SyncVar, including
			// this player.
			if (owner != null)
			{
				RENNOVIA.UI.Notification.NotificationView.getInstance().showNotification(LangExtension.translate("Cashier is being used by another player"), true, true);
				return;
			}
			NetworkIdentity localPlayer = Seed.NetworkManager.getLocalPlayer();
			cmdSetOwner(localPlayer);
			// Puts the local player at the cashier's stand point, with its rotation.
			localPlayer.transform.position = playerPoint.transform.position;
			localPlayer.transform.rotation = playerPoint.transform.rotation;
			DDOLSingleton<PlayerStateManager>.getInstance().addActiveState(EPlayerState.CashierMode);
			setEnableCollider(false);
			setEnableColliderChilds(true);
			RENNOVIA.UI.Legend.GlobalLegendView.getInstance().addLegendText(getCashierLegend(), false);
		}

		public void exitCashierMode()
		{
			// Undoes the steps of enterCashierMode: clears ownership, drops the cashier state and
			// legends, and makes the outer collider clickable again instead of the machine
			// buttons.
			cmdSetOwner(null);
			DDOLSingleton<PlayerStateManager>.getInstance().removeActiveState(EPlayerState.CashierMode);
			cashierMachine.removeLegendMoney();
			setEnableColliderChilds(false);
			setEnableCollider(true);
			RENNOVIA.UI.Legend.GlobalLegendView.getInstance().removeLegendText(getCashierLegend());
		}

		private string getCashierLegend()
		{
			return LegendCreator.getCashierLegend();
		}

		public void setInteractable(bool _interactable)
		{
			// The interactable's active flag also decides in initDisplay whether the cash machine
			// accepts input.
			interactableObject.setActive(_interactable);
		}
	}
}
