/*
 * Exposes a networked component's identity, game object and transform through plain getters.
 */
using Mirror;
using UnityEngine;

namespace Quantum.Core.Objects
{
    public interface IQuantumNetworkBehaviour
    {
        NetworkIdentity getNetIdentity();

        GameObject getGameObject();

        Transform getTransform();
    }
}
