/*
 * Toggles a child object named "ProfilerRecorder". The child is hidden on Awake and shown or
 * hidden through setActive on the instance that getInstance returns.
 */
using UnityEngine;

namespace RENNOVIA.Profiler
{
    public class ProfilerControl : MonoBehaviour
    {
        private GameObject profiler;
        private static ProfilerControl _instance;

        public static ProfilerControl getInstance()
        {
            if (_instance == null)
            {
                // Falls back to a scene search when asked before this component's Awake has run.
                _instance = FindObjectOfType<ProfilerControl>();
            }
            return _instance;
        }

        private void Awake()
        {
            _instance = this;
            // The child must exist: if Find returns null, reading gameObject throws.
            profiler = transform.Find("ProfilerRecorder").gameObject;
            setActive(false);
        }

        public void setActive(bool _visibility)
        {
            profiler.SetActive(_visibility);
        }
    }
}
