/*
 * Lets a rack GameObject point at its RackPersistent asset for RackObject.
 */
using UnityEngine;

namespace Aquaponics.Rack.Data
{
    public class RackPersistentReference:MonoBehaviour
    {
        [SerializeField] internal RackPersistent persistent;
    }
}
