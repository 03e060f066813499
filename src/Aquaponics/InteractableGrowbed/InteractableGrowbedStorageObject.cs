/*
 * Makes one growbed storage slot clickable. On awake it makes sure Outline and InteractableObject
 * components exist, registers itself as the interactable's listener and passes on the focus
 * distance. While the slot is interactable, focus shows the outline and a click is forwarded to
 * the storage listener. enableInteract and disableInteract toggle the flag, the
 * InteractableObject's active state and the first collider found on the object or its children.
 * The slot also carries an id and a storage item for whatever manages it. A LangKey class with
 * message text for this namespace is declared alongside.
 */
using Aquaponics.AquaponicsGrowbed.Storage;
using Aquaponics.FocusItemInteraction;
using Aquaponics.InteractableSystem;
using QuickOutlineExtensions;
using Quantum.Core.Objects;
using UnityEngine;

namespace Aquaponics.InteractableGrowbed
{
    public class InteractableGrowbedStorageObject : MonoObject, IInteractableGrowbedStorage, IInteractableObjectListener
    {
        /// <summary>
        /// Applied to the InteractableObject in onAwake. A setFocusDistance call made before then
        /// only stores the value.
        /// </summary>
        private float focusDistance = 3.25f;

        private int idSlot;
        private IInteractableGrowbedStorageListener growbedStorageListener;
        private InteractableObject interactableObject;
        private Outline outline;
        /// <summary>
        /// Starts false, so focus and clicks do nothing until enableInteract is called.
        /// </summary>
        private bool interactable;
        private IAquaponicsStorageItem storageItem;

        private Collider objectCollider;

        protected override void onAwake()
        {
            base.onAwake();

            // Reuses an existing Outline or adds one; the InteractableObject below is handled the
            // same way.
            if (TryGetComponent(out Outline outline))
                this.outline = outline;
            else
                this.outline = gameObject.AddComponent<Outline>();

            // The outline starts hidden until the slot is focused while interactable.
            setOutline(false);

            if (TryGetComponent(out InteractableObject interactableObject))
                this.interactableObject = interactableObject;
            else
                this.interactableObject = gameObject.AddComponent<InteractableObject>();

            this.interactableObject.setInteractableObjectListener(this);
            this.interactableObject.setFocusDistance(focusDistance);

            // GetComponentInChildren checks this object first and may return null, so uses of the
            // collider are guarded.
            objectCollider = GetComponentInChildren<Collider>();
        }

        protected override void onStart()
        {
            base.onStart();

            // The outline config is applied in onStart, after onAwake has made sure the component
            // exists.
            outline.setupWithDefaultOutlineConfig();
        }

        public void setStorageItem(IAquaponicsStorageItem _storageItem)
        {
            storageItem = _storageItem;
        }

        public IAquaponicsStorageItem getStorageItem()
        {
            return storageItem;
        }

        public void setFocusDistance(float _focusDistance)
        {
            focusDistance = _focusDistance;

            // Guards calls made before onAwake has created the InteractableObject.
            if (interactableObject != null)
                interactableObject.setFocusDistance(focusDistance);
        }

        public void setIdSlot(int _idSlot)
        {
            idSlot = _idSlot;
        }

        public int getIdSlot()
        {
            return idSlot;
        }

        public Transform getTransform()
        {
            return transform;
        }

        public void setGrowbedStorageListener(IInteractableGrowbedStorageListener _growbedStorageListener)
        {
            growbedStorageListener = _growbedStorageListener;
        }

        public void onFocus(float _distance)
        {
            // A non-interactable slot ignores focus, so it never lights up.
            if (!interactable)
                return;

            setOutline(true);
        }

        public void onLostFocus()
        {
            // Losing focus hides the outline whether or not the slot is interactable.
            setOutline(false);
        }

        public void onClick(EInteractionType _interactionType)
        {
            if (!interactable)
                return;

            // Clicks pass this slot to the listener; with no listener set, a click does nothing.
            if (growbedStorageListener != null)
                growbedStorageListener.onClickStorage(this);
        }

        public string getFocusedMessage()
        {
            return OverlayInfoCreator.getClickToDeployCommodity();
        }

        private void setOutline(bool _value)
        {
            if (outline == null)
                return;

            outline.enabled = _value;
        }

        public void enableInteract()
        {
            setInteractable(true);
        }

        public void disableInteract()
        {
            setInteractable(false);
            // Also hides the outline, so a slot that is focused at that moment stops highlighting.
            // enableInteract shows nothing until the next focus.
            setOutline(false);
        }

        private void setInteractable(bool _interactable)
        {
            interactable = _interactable;
            // Requires onAwake to have run first; before that interactableObject is null and this
            // call throws.
            interactableObject.setActive(_interactable);

            if (objectCollider != null)
                objectCollider.enabled = _interactable;
        }

        public bool isInteractable()
        {
            return interactable;
        }
    }

    /// <summary>
    /// Message text for this namespace; InteractableGrowbed code that uses LangKey resolves to this
    /// class.
    /// </summary>
    class LangKey
    {
        public const string TAKE_HARVEST_BOX_FIRST = "Take the harvest box first to collect the commodities";
        public const string COMMODITY_IS_INFECTED_AND_WILL_DIE = "This commodity is infected and will die. Hold to remove it.";
        public const string GROWBED_IS_BEING_USED = "This growbed is currently being processed by your employee.";
        public const string GROWBED = "growbed";
    }
}
