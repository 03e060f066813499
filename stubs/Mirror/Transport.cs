// Stand-in for Mirror's Transport base (the Mirror package is not available here): the component the
// NetworkManager uses; no socket is ever opened, the host's client talks to its server inside the process.
using UnityEngine;

namespace Mirror
{
    public abstract class Transport : MonoBehaviour
    {
        /// <summary>The transport the NetworkManager started with.</summary>
        public static Transport active;
    }
}
