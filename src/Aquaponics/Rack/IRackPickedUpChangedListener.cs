using Quantum;
using UnityEngine;

namespace Aquaponics.Rack
{
    /// <summary>
    /// Rack carry events.
    /// </summary>
    public interface IRackPickedUpChangedListener
    {
        /// <summary>
        /// This event set from the rack to be listened,
        /// cause the exact timing, it is broadcasted from the server.
        /// </summary>
        void onRackPickedUpChanged(IRackObject _rackObject, bool _oldValue, bool _newValue);

        /// <summary>
        /// The pose is passed so every client places the rack at the same point.
        /// </summary>
        void onRackPickedUp(IRackObject _rackObject, Vector3 _position, Quaternion _rotation);

        void onRackDropped(IRackObject _rackObject, Vector3 _position, Quaternion _rotation);
    }
}
