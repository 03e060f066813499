/*
 * Shows a money amount with a clickable dollar object and reports clicks on it to a registered
 * listener. On Awake it finds an IInteractableObject on this object or its children and registers
 * itself as that object's listener, so the object's clicks arrive in onClick. onClick passes this
 * component to whatever was given to setListenerDollarClicked. The API methods switch the text,
 * the dollar container, the interactable and its collider on or off.
 */
using Aquaponics.InteractableSystem;
using TMPro;
using UnityEngine;

namespace Aquaponics.Cashier.CashierMachine
{
    public class InteractableGivenMoney : MonoBehaviour, IInteractableObjectListener, IInteractableGivenMoney
    {
        [SerializeField] Transform dollarsContainer = null;
        [SerializeField] TMP_Text dollarsText = null;

        private IInteractableObject interactableObject = null;
        private IInteractableGivenMoneyListerner listenerDollarClicked = null;

        #region Event

        private void Awake()
        {
            initInteractableObject();
        }

        /// <summary>
        /// Only one listener is kept, and each call replaces the last one; until one is set, clicks
        /// are dropped.
        /// </summary>
        public void setListenerDollarClicked(IInteractableGivenMoneyListerner _listener)
        {
            listenerDollarClicked = _listener;
        }

        #endregion

        #region Interactables

        private void initInteractableObject()
        {
            // The lookup runs only while nothing is cached, so calling this again reuses the first
            // interactable found rather than searching again.
            if (this.interactableObject == null)
            {
                this.interactableObject = this.GetComponentInChildren<IInteractableObject>();
            }

            if (this.interactableObject != null)
            {
                this.interactableObject.setInteractableObjectListener(this);
            }
        }

        #endregion

        #region API

        public void setGivenMoneyText(int _nominal)
        {
            // The amount is shown with a leading dollar sign, so 20 is displayed as "$20".
            dollarsText.SetText($"${_nominal.ToString()}");
        }

        /// <summary>
        /// Hides or shows both the amount text and the dollar container; setInteractableActive
        /// changes the container but leaves the text as it is.
        /// </summary>
        public void setActiveGivenMoney(bool _value)
        {
            dollarsText.gameObject.SetActive(_value);
            dollarsContainer.gameObject.SetActive(_value);
        }

        public void setInteractableActive(bool _value)
        {
            if (this.interactableObject != null)
            {
                this.interactableObject.setActive(_value);
            }
            
            dollarsContainer.gameObject.SetActive(_value);
        }

        public void setEnableCollider(bool _value)
        {
            if (this.interactableObject != null)
            {
                this.interactableObject.enableCollider(_value);
            }
        }

        #endregion

        #region IinteractableGivenMoney

        public Transform getDollarContainer()
        {
            return this.dollarsContainer;
        }

        #endregion

        #region InteractableObject Listener

        public void onFocus(float _distance)
        {
        }

        public void onLostFocus()
        {
        }

        public void onClick(EInteractionType _interactionType)
        {
            // The null-conditional call means a click with no listener set does nothing.
            this.listenerDollarClicked?.onGivenMoneyClicked(this);
        }

        #endregion


        public string getFocusedMessage()
        {
            return "";
        }
    }
}
