/*
 * Manages a fish flock: a unit prefab, a fish container, units that are added, checked and
 * removed, and swim limits as a Vector3.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Aquaponics.FishFlock
{
    public interface IFlockManager
    {
        GameObject getGameObject();

        IFlockUnit getFlockUnitPrefab();

        GameObject createFishContainer();

        void addUnit(IFlockUnit _unit);

        bool isUnitExist(IFlockUnit _unit);

        void removeUnit(IFlockUnit _unit);

        void setSwimLimits(Vector3 _swimLimits);

        Vector3 getSwimLimits();

        List<GameObject> getAllUnit();
    }
}
