/*
 * A flock unit that is given a speed and its manager, and exposes its GameObject as a property.
 */
using UnityEngine;

namespace Aquaponics.FishFlock
{
    public interface IFlockUnit
    {
        void initializeSpeed(float _speed);

        void assignFlock(IFlockManager _flockManager);

        GameObject GameObject { get; }
    }
}
