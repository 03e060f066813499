/*
 * Focus and click handling for a world object, driven from outside through onFocus, onLostFocus
 * and onClick. Focusing within range arms a single click, shows the outline and pushes the
 * listener's message to one interaction view shared by every instance through a static field.
 * Losing focus, going out of range or being deactivated disarms the click and undoes those
 * effects. The forced-outline flag freezes the outline against these focus changes.
 */
using QuickOutlineExtensions;
using UnityEngine;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.FocusItemInteraction;

namespace Aquaponics.InteractableSystem
{
    public class InteractableObject : MonoObject, IFocusable, IClickable, IInteractableObject
    {
        /// <summary>
        /// Static, so one view assignment serves every interactable object.
        /// </summary>
        private static FocusItemInteractionView __focusItemInteractionView;

        private Collider coll;

        [SerializeField]
        protected float distance = 10;

        [SerializeField]
        private Outline outline;

        protected bool focusable;
        protected bool clickable;
        protected bool forceShowOutline;
        protected bool active = true;
        protected IInteractableObjectListener listener;

        public static void setFocusItemInteractionView(FocusItemInteractionView _focusItemInteractionView)
        {
            __focusItemInteractionView = _focusItemInteractionView;
        }

        protected override void onAwake()
        {
            base.onAwake();

            coll = GetComponent<Collider>();

            focusable = true;

            if (outline != null)
            {
                outline.setupWithDefaultOutlineConfig();
            }

            // Starts hidden so only a focused object shows its outline.
            setOutline(false);
        }

        public virtual void onClick(EInteractionType _interactionType)
        {
            if (!active)
            {
                return;
            }

            if (clickable)
            {
                // The click is disarmed before the listener runs, so repeated clicks fire once
                // until the next in-range onFocus arms it again.
                clickable = false;
                listener?.onClick(_interactionType);
            }
        }

        public virtual void onFocus(float _distance)
        {
            if (!active)
            {
                onLostFocus();
                return;
            }

            // Strict comparison: with distance 10, a focus at exactly 10 is treated as out of
            // range and drops focus.
            if (_distance < distance)
            {
                clickable = true;
                setOutline(true);
                showFocusItemInteraction();
                listener?.onFocus(_distance);
            }
            else
            {
                onLostFocus();
            }
        }

        public virtual void onLostFocus()
        {
            clickable = false;
            setOutline(false);
            hideFocusItemInteraction();
            listener?.onLostFocus();
        }

        /// <summary>
        /// Gives an empty string when inactive or when there is no listener or the listener returns
        /// null.
        /// </summary>
        public string getFocusedMessage()
        {
            if (!isActive())
            {
                return "";
            }

            return listener?.getFocusedMessage() ?? "";
        }

        public Transform getTransform()
        {
            return transform;
        }

        public bool isActive()
        {
            return active;
        }

        public void enableCollider(bool _value)
        {
            if (coll != null)
            {
                coll.enabled = _value;
            }
        }

        private void setOutline(bool _value)
        {
            // While the outline is forced, focus changes leave it as it is.
            if (outline == null || forceShowOutline)
            {
                return;
            }

            outline.enabled = _value;
        }

        public virtual void setInteractableObjectListener(IInteractableObjectListener _listener)
        {
            listener = _listener;
        }

        public void setFocusDistance(float _distance)
        {
            distance = _distance;
        }

        /// <summary>
        /// Deactivating drops focus right away. Reactivating restores nothing until the next
        /// onFocus call.
        /// </summary>
        public void setActive(bool _active)
        {
            active = _active;

            if (!active)
            {
                onLostFocus();
            }
        }

        public void setOutlineComponent(Outline _outline)
        {
            outline = _outline;
        }

        public void setForceShowOutline(bool _value)
        {
            // The flag is cleared before the outline is set, so setOutline does not return early
            // and leave the outline unchanged.
            forceShowOutline = false;
            setOutline(_value);
            forceShowOutline = _value;
        }

        private void showFocusItemInteraction()
        {
            if (__focusItemInteractionView != null)
            {
                string focusMessage = getFocusedMessage();

                // An empty message shows no prompt, which covers inactive objects and objects
                // without a listener.
                if (!string.IsNullOrEmpty(focusMessage))
                {
                    __focusItemInteractionView.showInteractionMessage(focusMessage);
                }
            }
        }

        private void hideFocusItemInteraction()
        {
            if (__focusItemInteractionView != null)
            {
                __focusItemInteractionView.hideInteraction();
            }
        }
    }
}
