/*
 * Told which storage was clicked; the slot is read from it through getIdSlot.
 */
namespace Aquaponics.InteractableGrowbed
{
    public interface IInteractableGrowbedStorageListener
    {
        void onClickStorage(IInteractableGrowbedStorage _interactableGrowbedStorage);
    }
}
