/*
 * The three IFocusable methods plus onClick, so one object can take both focus and clicks.
 */
using UnityEngine;

namespace Aquaponics.InteractableSystem
{
    public interface IInteractableObjectListener
    {
        void onFocus(float _distance);

        void onLostFocus();

        void onClick(EInteractionType _interactionType);

        string getFocusedMessage();
    }
}
