/*
 * A part with an int key and a game object; the key is what the transient's isPartAttached and
 * isAllowedToAttach take.
 */
using UnityEngine;

namespace Aquaponics.ConstructionSystem
{
    public interface IConstructionPart
    {
        void setPartKey(int _index);

        int getPartKey();

        GameObject getGameObject();
    }
}
