/*
 * A clickable bill of a fixed nominal on the cash drawer. On Awake it labels itself and registers
 * as the listener of the IInteractableObject found in its children. A click plays a sound and
 * reports this bill to the listener set by setListenerDollarClicked. spawnDollarUnit creates the
 * loose bill copy that the cashier view animates onto the pile.
 */
using Aquaponics.InteractableSystem;
using Quantum.Core.Common;
using Quantum.Seed.Modules.Sound;
using TMPro;
using UnityEngine;

namespace Aquaponics.Cashier.CashierMachine
{
    public class InteractableDollar : MonoBehaviour, IInteractableDollar, IInteractableObjectListener
    {
        [SerializeField]
        private Transform satuanDollar;

        [SerializeField]
        private int nominal;

        [SerializeField]
        private TMP_Text nominal_txt;

        private IInteractableObject interactableObject;
        private IInteractableDollarClickedListener listenerDollarClicked;

        private void Awake()
        {
            // A nominal of 5 shows as $5.
            nominal_txt.SetText(string.Format("${0}", nominal));
            initInteractableObject();

        }
        public void setListenerDollarClicked(IInteractableDollarClickedListener _listener)
        {
            listenerDollarClicked = _listener;
        }

        #region interactable object
        private void initInteractableObject()
        {
            if (interactableObject == null)
            {
                interactableObject = GetComponentInChildren<IInteractableObject>();
            }
            // With no interactable object in the children, clicks never arrive,
            // setInteractableActive only toggles the label, and setEnableCollider does nothing.
            if (interactableObject != null)
            {
                interactableObject.setInteractableObjectListener(this);
            }
        }
        public void onFocus(float _distance)
        {

        }

        public void onLostFocus()
        {

        }

        public void onClick(EInteractionType _interactionType)
        {
            DDOLSingleton<SoundManager>.getInstance().playOneShot("SFX", "Sounds/SFX/Click", 1f, true, false);

            listenerDollarClicked?.onDollarClicked(this);
        }

        public string getFocusedMessage()
        {
            return "";
        }

        #endregion
        public int getNominal()
        {
            return nominal;
        }

        public Transform spawnDollarUnit()
        {
            // The copy is placed at this bill's position and rotation with no parent; the caller
            // moves it and chooses its parent.
            Transform _dollarUnit = Instantiate(satuanDollar, transform.position, transform.rotation);

            return _dollarUnit;
        }

        public void setInteractableActive(bool _value)
        {
            if (interactableObject != null)
            {
                interactableObject.setActive(_value);
            }

            // The nominal label is hidden together with the interaction.
            nominal_txt.gameObject.SetActive(_value);
        }
        public void setEnableCollider(bool _value)
        {
            if (interactableObject != null)
            {
                interactableObject.enableCollider(_value);
            }

        }
    }
}
