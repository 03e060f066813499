// Stands in for Cinemachine's CinemachineVirtualCamera (the Cinemachine package is not available here): it only keeps its priority.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        /// <summary>The live camera is the enabled one with the highest priority.</summary>
        public int m_Priority = 10;

        public int Priority
        {
            get { return m_Priority; }
            set { m_Priority = value; }
        }
    }
}
