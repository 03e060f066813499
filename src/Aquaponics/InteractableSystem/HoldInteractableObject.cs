/*
 * Forwards press-and-hold input for an interactable object to an optional hold listener. The
 * listener is derived from the base listener whenever one is set, so hold callbacks reach only
 * listeners that implement the hold interface. Start, cancel and perform events are dropped while
 * the object is inactive, and an update while inactive makes the object drop focus. The configured
 * hold length is read and written here but is not used to time the hold.
 */
using Quantum.Seed.Modules.FocusItemInteraction;
using UnityEngine;

namespace Aquaponics.InteractableSystem
{
    public class HoldInteractableObject : InteractableObject, IHoldable
    {
        [SerializeField]
        private float holdDuration = 1.5f;

        private IHoldInteractableObjectListener holdListener;

        public override void setInteractableObjectListener(IInteractableObjectListener _listener)
        {
            base.setInteractableObjectListener(_listener);
            // The 'as' cast yields null for a listener without hold support, so base events still
            // reach it but every hold event is silently dropped.
            holdListener = listener as IHoldInteractableObjectListener;
        }

        public void onStartHold(EInteractionType _interactionType)
        {
            if (!active || holdListener == null)
            {
                return;
            }

            holdListener.onStartHold(_interactionType);
        }

        public void onCancelHold(EInteractionType _interactionType)
        {
            if (!active || holdListener == null)
            {
                return;
            }

            holdListener.onCancelHold(_interactionType);
        }

        public void onPerformHold(EInteractionType _interactionType)
        {
            if (!active || holdListener == null)
            {
                return;
            }

            holdListener.onPerformHold(_interactionType);
        }

        public void onUpdateHold(EInteractionType _interactionType, float _normalizedPercentage)
        {
            // Unlike the other hold handlers, an inactive object answers a progress update by
            // dropping focus, which clears its outline and hides the prompt.
            if (!active)
            {
                onLostFocus();
                return;
            }

            holdListener?.onUpdateHold(_interactionType, _normalizedPercentage);
        }

        public float getHoldDurationSeconds()
        {
            return holdDuration;
        }

        public void setHoldDuration(float _holdDurationSeconds)
        {
            holdDuration = _holdDurationSeconds;
        }
    }
}
