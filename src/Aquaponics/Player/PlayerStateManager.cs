/*
 * Keeps a stack of player modes that decides which input maps, actions and cursor visibility are
 * active. initState clears the stack and restores baseline input. Adding a state applies the enter
 * settings of the new top state; the state below it is not exited. Removing a state takes out its
 * latest occurrence, applies its exit settings, and then re-applies the enter settings of whatever
 * is now on top.
 */
using System.Collections.Generic;
using Aquaponics.InputSystem;
using Quantum.Core.Common;

namespace Aquaponics.Player
{
	public class PlayerStateManager : DDOLSingleton<PlayerStateManager>
	{
		/// <summary>
		/// Duplicates are allowed, so the same state can appear more than once. The last element is
		/// the active state.
		/// </summary>
		private List<EPlayerState> activeStates = new List<EPlayerState>();

		public void initState()
		{
			activeStates.Clear();
			InputManager.Player.Enable();
			InputManager.UI.ToggleTablet.Enable();
			InputManager.UI.ExitTablet.Disable();
			InputManager.Cashier.Disable();
		}

		public void addActiveState(EPlayerState _playerState)
		{
			activeStates.Add(_playerState);
			activateLastActiveState();
		}

		public void removeActiveState(EPlayerState _playerState)
		{
			// Nothing happens if the state is not in the list. The removed state does not have to
			// be the top one, and its exit settings still run.
			if (tryRemoveLatestPlayerState(_playerState))
			{
				handleExitState(_playerState);
				activateLastActiveState();
			}
		}

		private bool tryRemoveLatestPlayerState(EPlayerState _playerState)
		{
			for (int num = activeStates.Count - 1; num >= 0; num--)
			{
				if (activeStates[num] == _playerState)
				{
					activeStates.RemoveAt(num);
					return true;
				}
			}
			return false;
		}

		private void handleEnterState(EPlayerState _playerState)
		{
			switch (_playerState)
			{
			// States not handled in this switch, or in handleExitState, change no input.
			case EPlayerState.CashierMode:
				InputManager.Player.Jump.Disable();
				InputManager.Player.Move.Disable();
				InputManager.Player.Sprint.Disable();
				InputManager.UI.TogglePauseMenu.Disable();
				InputManager.Cashier.Enable();
				break;
			case EPlayerState.OpenTablet:
				InputManager.UI.TogglePauseMenu.Disable();
				InputManager.UI.ExitTablet.Enable();
				InputManager.Cashier.Disable();
				InputManager.Player.Disable();
				DDOLSingleton<CursorLockSwitcher>.getInstance().forceShowCursor(show: true);
				break;
			case EPlayerState.HoldToInteract:
				InputManager.disableMoveAndLook();
				break;
			case EPlayerState.OpenGlobalConfirmation:
				InputManager.Player.Disable();
				InputManager.UI.TogglePauseMenu.Disable();
				InputManager.UI.ToggleTablet.Disable();
				InputManager.UI.Confirm.Enable();
				InputManager.UI.Cancel.Enable();
				DDOLSingleton<CursorLockSwitcher>.getInstance().forceShowCursor(show: true);
				break;
			case EPlayerState.TransferBoxCommodity:
				InputManager.Player.Disable();
				InputManager.UI.Disable();
				break;
			case EPlayerState.OpenPauseMenu:
				InputManager.Player.Disable();
				InputManager.UI.ToggleTablet.Disable();
				DDOLSingleton<CursorLockSwitcher>.getInstance().forceShowCursor(show: true);
				break;
			case EPlayerState.OpenSettings:
				InputManager.Player.Disable();
				InputManager.UI.ToggleTablet.Disable();
				InputManager.UI.TogglePauseMenu.Disable();
				DDOLSingleton<CursorLockSwitcher>.getInstance().forceShowCursor(show: true);
				break;
			// Credit card mode is entered on top of cashier mode. It swaps Cashier for CreditCard,
			// and its exit swaps them back.
			case EPlayerState.CreditCardMode:
				DDOLSingleton<CursorLockSwitcher>.getInstance().forceShowCursor(show: true);
				InputManager.Cashier.Disable();
				InputManager.CreditCard.Enable();
				break;
			}
		}

		private void handleExitState(EPlayerState _playerState)
		{
			switch (_playerState)
			{
			case EPlayerState.CashierMode:
				InputManager.Player.Jump.Enable();
				InputManager.Player.Move.Enable();
				InputManager.Player.Sprint.Enable();
				InputManager.UI.TogglePauseMenu.Enable();
				InputManager.Cashier.Disable();
				break;
			case EPlayerState.OpenTablet:
				DDOLSingleton<CursorLockSwitcher>.getInstance().forceShowCursor(show: false);
				InputManager.UI.TogglePauseMenu.Enable();
				InputManager.UI.ExitTablet.Disable();
				InputManager.Player.Enable();
				break;
			case EPlayerState.HoldToInteract:
				InputManager.enableMoveAndLook();
				break;
			case EPlayerState.OpenGlobalConfirmation:
				InputManager.Player.Enable();
				InputManager.UI.ToggleTablet.Enable();
				InputManager.UI.TogglePauseMenu.Enable();
				InputManager.UI.Confirm.Disable();
				InputManager.UI.Cancel.Disable();
				DDOLSingleton<CursorLockSwitcher>.getInstance().forceShowCursor(show: false);
				break;
			case EPlayerState.TransferBoxCommodity:
				InputManager.Player.Enable();
				InputManager.UI.Enable();
				// Enabling the whole UI map also turns on ExitTablet, so it is switched off again
				// right after.
				InputManager.UI.ExitTablet.Disable();
				break;
			case EPlayerState.OpenPauseMenu:
				InputManager.Player.Enable();
				InputManager.UI.ToggleTablet.Enable();
				DDOLSingleton<CursorLockSwitcher>.getInstance().forceShowCursor(show: false);
				break;
			case EPlayerState.OpenSettings:
				InputManager.Player.Enable();
				InputManager.UI.ToggleTablet.Enable();
				InputManager.UI.TogglePauseMenu.Enable();
				DDOLSingleton<CursorLockSwitcher>.getInstance().forceShowCursor(show: false);
				break;
			case EPlayerState.CreditCardMode:
				DDOLSingleton<CursorLockSwitcher>.getInstance().forceShowCursor(show: false);
				InputManager.CreditCard.Disable();
				InputManager.Cashier.Enable();
				break;
			}
		}

		/// <summary>
		/// Re-applying the top state undoes the exit of a removed state. For example, with
		/// OpenPauseMenu under OpenSettings, removing OpenSettings enables Player and shows the
		/// hidden cursor state, then OpenPauseMenu disables Player and ToggleTablet and shows the
		/// cursor again.
		/// </summary>
		private void activateLastActiveState()
		{
			if (activeStates.Count > 0)
			{
				List<EPlayerState> list = activeStates;
				EPlayerState playerState = list[list.Count - 1];
				handleEnterState(playerState);
			}
		}
	}
}
