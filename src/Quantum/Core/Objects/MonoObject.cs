using UnityEngine;

namespace Quantum.Core.Objects
{
    /// <summary>
    /// Base of the project's components: Awake runs onAwake, Start runs onStart.
    /// </summary>
    public class MonoObject : MonoBehaviour
    {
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
    }
}
