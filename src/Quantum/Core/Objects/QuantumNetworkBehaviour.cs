/*
 * Gives networked components the Awake and Start hooks of MonoObject. It implements
 * IQuantumNetworkBehaviour by returning Mirror's netIdentity and the component's gameObject and
 * transform.
 */
using Mirror;
using UnityEngine;

namespace Quantum.Core.Objects
{
    /// <summary>
    /// Base of the project's networked components, with the same hooks as MonoObject.
    /// </summary>
    public class QuantumNetworkBehaviour : NetworkBehaviour, IQuantumNetworkBehaviour
    {
        /// <summary>
        /// A subclass that overrides Awake must call base.Awake, or onAwake never runs; the same
        /// holds for Start.
        /// </summary>
        protected virtual void Awake()
        {
            onAwake();
        }

        protected virtual void Start()
        {
            onStart();
        }

        protected virtual void onAwake()
        {
        }

        protected virtual void onStart()
        {
        }

        public NetworkIdentity getNetIdentity()
        {
            return netIdentity;
        }

        public GameObject getGameObject()
        {
            return gameObject;
        }

        public Transform getTransform()
        {
            return transform;
        }
    }
}
