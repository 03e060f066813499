/*
 * One stored object that exposes its game object and can destroy itself.
 */
using UnityEngine;

namespace Aquaponics.AquaponicsGrowbed.Storage
{
    public interface IAquaponicsStorageObject
    {
        void destroyObject();

        GameObject getGameObject();
    }
}
