/*
 * Links a clickable world object to its price display. Awake finds an IInteractableObject on this
 * object or a child, registers this class as its listener and sets its focus distance to 3. A
 * click then reaches the IPriceTagObjectClicked listener with this tag as the argument.
 * setPriceTag only forwards to PriceTagView.
 */
using Aquaponics.FocusItemInteraction;
using Aquaponics.InteractableSystem;
using UnityEngine;
using TMPro;
using UnityEngine.Events;
using RENNOVIA.utils;

namespace Aquaponics.PriceTag
{
    public class PriceTagObject : MonoBehaviour, IPriceTagObject, IInteractableObjectListener
    {
        [SerializeField]
        PriceTagView priceTagView;

        private IInteractableObject interactableObject;

        private IPriceTagObjectClicked priceTagObjectClicked;
        
        public void setPriceTagObjectClickedListener(IPriceTagObjectClicked _listenerClicked)
        {
            priceTagObjectClicked = _listenerClicked;
        }

        void Awake()
        {
            interactableObject = GetComponentInChildren<IInteractableObject>();
            interactableObject.setInteractableObjectListener(this);
            interactableObject.setFocusDistance(3);
        }
        
        public void onClick(EInteractionType _interactionType)
        {
            // Passing this lets one listener serve many tags and tell which one was clicked.
            priceTagObjectClicked?.onPriceTagObjectClicked(this);
        }

        public string getFocusedMessage()
        {
            // The hover text comes from OverlayInfoCreator, not from this tag's data.
            return OverlayInfoCreator.getClickToEditPrice();
        }

        public void onFocus(float _distance)
        {
            
        }

        public void onLostFocus()
        {
            
        }
        
        public void setPriceTag(string _title, int _price, bool _isSpecial)
        {
            priceTagView.setPriceTag(_title, _price, _isSpecial);
        }

        public void setActiveClickable(bool _value)
        {
            // Both toggles do nothing when no interactable was found, including before Awake has
            // run.
            if (interactableObject == null)
            {
                return;
            }
            interactableObject.setActive(_value);
        }

        public void setEnableCollider(bool _value)
        {
            if (interactableObject == null)
            {
                return;
            }
            interactableObject.enableCollider(_value);
        }
    }
}
