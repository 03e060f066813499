/*
 * Receives a click along with the interaction type that triggered it.
 */
namespace Aquaponics.InteractableSystem
{
    public interface IClickable
    {
        void onClick(EInteractionType _interactionType);
    }
}
