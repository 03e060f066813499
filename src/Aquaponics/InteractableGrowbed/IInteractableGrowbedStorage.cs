/*
 * One growbed storage slot: an int slot id, a Transform, interaction toggles, a focus distance, a
 * click listener, and the IAquaponicsStorageItem it holds.
 */
using Aquaponics.AquaponicsGrowbed.Storage;
using UnityEngine;

namespace Aquaponics.InteractableGrowbed
{
    public interface IInteractableGrowbedStorage
    {
        void setGrowbedStorageListener(IInteractableGrowbedStorageListener _growbedStorageListener);

        void setIdSlot(int _idSlot);

        int getIdSlot();

        Transform getTransform();

        void enableInteract();

        void disableInteract();

        bool isInteractable();

        void setStorageItem(IAquaponicsStorageItem _storageItem);

        IAquaponicsStorageItem getStorageItem();

        void setFocusDistance(float _focusDistance);
    }
}
