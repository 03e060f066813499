/*
 * A minimal flock unit that stores a speed and a manager. assignFlock keeps the manager only when
 * it is a FlockManager; for any other IFlockManager, MyManager becomes null.
 */
using Quantum.Core.Objects;
using UnityEngine;

namespace Aquaponics.FishFlock
{
    class FakeFlockUnit : MonoObject, IFlockUnit
    {
        public FlockManager MyManager { get; set; }
        private float speed;
        
        public void initializeSpeed(float _speed)
        {
            speed = _speed;
        }

        public void assignFlock(IFlockManager _flockManager)
        {
            MyManager = _flockManager as FlockManager;
        }

        public GameObject GameObject => gameObject;
    }
}
