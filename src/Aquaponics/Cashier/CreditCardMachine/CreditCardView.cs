/*
 * Controls the card machine object. Clicking it opens a close-up camera, enables the terminal
 * screen and puts the player into credit card mode, and the exit input closes it again. It sits
 * between CreditCardPanel and an outer input listener: it passes numpad strings and submits
 * outward and feeds combined strings back into the panel through onNumpadClicked. initDisplay
 * resets the machine for each sale and makes it clickable only for card payments. The CreditCard
 * input map is disabled on start, so its actions fire only once that map is enabled.
 */
using Aquaponics.InteractableSystem;
using Aquaponics.Player;
using Cinemachine;
using RENNOVIA.UI.Legend;
using Quantum.Core.Common;
using Quantum.Core.Objects;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Aquaponics.Cashier.CreditCardMachine
{
    public class CreditCardView : MonoObject, IInteractableObjectListener, ICreditCardMachineInputListener
    {
        [SerializeField]
        private CinemachineVirtualCamera virtualCamera;
        [SerializeField]
        private Transform cardTransform;

        [SerializeField]
        private CreditCardPanel creditCardPanel;

        private IInteractableObject interactableObject;
        private ICreditCardMachineInputListener inputListener;


        /// <summary>
        /// Stops a click from reopening the machine while it is open; closeMachine clears it.
        /// </summary>
        private bool machineOpened;
        public void setCreditCardMachineInputListener(ICreditCardMachineInputListener _listener)
        {
            inputListener = _listener;
        }
        protected override void onAwake()
        {
            base.onAwake();
            // Starts closed: the card is hidden, the close-up camera is off and the screen is not
            // raycastable until openMachine.
            toggleVisibilityCard(false);
            creditCardPanel.setCreditCardMachineInputListener(this);
            virtualCamera.gameObject.SetActive(false);
            creditCardPanel.disableInteraction();

            initInteractableObject();
        }

        protected override void onStart()
        {
            base.onStart();
            InputManager.CreditCard.SubmitCreditCard.started += InputManager_SubmitCreditCard;
            InputManager.CreditCard.ExitCreditCard.started += InputManager_ExitCreditCard;
            InputManager.CreditCard.Disable();
        }

        private void OnDestroy()
        {
            InputManager.CreditCard.SubmitCreditCard.started -= InputManager_SubmitCreditCard;
            InputManager.CreditCard.ExitCreditCard.started -= InputManager_ExitCreditCard;

        }

        private void InputManager_ExitCreditCard(InputAction.CallbackContext _context)
        {
            // Closes only when the control reads as pressed as the action starts.
            if (_context.control.IsPressed())
            {
                closeMachine();
            }

        }

        private void InputManager_SubmitCreditCard(InputAction.CallbackContext _context)
        {
            creditCardPanel.submitAmount();
        }

        public void initDisplay(ISalesTransient _salesTransient)
        {
            // resetView deactivates the interactable first, so a null or non-card sale leaves the
            // machine unclickable.
            resetView();

            if (_salesTransient == null)
            {
                setInteractableActive(false);
            }
            else
            {
                bool _interactableCreditCard = _salesTransient.getPaymentType() == (int)Payment.EPaymentType.CreditCard;
                setInteractableActive(_interactableCreditCard);
            }


            creditCardPanel?.initDisplay(_salesTransient);
        }
        private void setInteractableActive(bool _value)
        {
            interactableObject.setActive(_value);
        }
        public void setEnableCollider(bool _value)
        {
            interactableObject.enableCollider(_value);
        }
        private void initInteractableObject()
        {
            if (interactableObject == null)
            {
                interactableObject = GetComponentInChildren<IInteractableObject>();
            }
            if (interactableObject != null)
            {
                interactableObject.setInteractableObjectListener(this);
            }
        }
        public void toggleVisibilityCard(bool _value)
        {

            cardTransform.gameObject.SetActive(_value);
        }

        public Transform getCreditCard()
        {
            return cardTransform;
        }
        #region interactable object
        public void onFocus(float _distance)
        {

        }

        public void onLostFocus()
        {

        }

        public void onClick(EInteractionType _interactionType)
        {
            if (!machineOpened)
            {
                openMachine();
            }
        }

        public string getFocusedMessage()
        {
            return "";
        }
        #endregion

        #region legend
        public void openMachine()
        {
            virtualCamera.gameObject.SetActive(true);

            creditCardPanel.enableInteraction();
            machineOpened = true;

            GlobalLegendView.getInstance().addLegendText(getLegend(), true);
            // Legend text and player state are added here and removed in closeMachine, so opens
            // and closes have to stay paired.
            DDOLSingleton<PlayerStateManager>.getInstance().addActiveState(EPlayerState.CreditCardMode);
        }

        private static string getLegend()
        {
            return LegendCreator.getLegendCashierModeCreditCard();
        }

        public void closeMachine()
        {
            virtualCamera.gameObject.SetActive(false);

            creditCardPanel.disableInteraction();
            machineOpened = false;

            GlobalLegendView.getInstance().removeLegendText(getLegend());
            DDOLSingleton<PlayerStateManager>.getInstance().removeActiveState(EPlayerState.CreditCardMode);
        }
        #endregion
        public void resetView()
        {
            toggleVisibilityCard(false);
            creditCardPanel.clearCreditCard();
            interactableObject?.setActive(false);
        }

        public void CreditCardMachine_OnSubmit()
        {
            // The card is hidden and the amount cleared before the machine closes, and only then
            // is the submit passed to the outer listener.
            resetView();
            closeMachine();

            inputListener?.CreditCardMachine_OnSubmit();
        }

        public void CreditCardMachine_OnNumpadClicked(string _combinedAmount)
        {
            inputListener?.CreditCardMachine_OnNumpadClicked(_combinedAmount);
        }

        /// <summary>
        /// Entry point for a combined amount coming in from outside. It sets the panel's stored
        /// string and the shown amount.
        /// </summary>
        public void onNumpadClicked(string _combinedAmount)
        {
            creditCardPanel?.onNumpadClicked(_combinedAmount);
        }
    }
}
