// Stand-in for UnityEngine.Events (the Unity engine is not available here): UnityEvent keeps its persistent and
// runtime listeners and calls them in order on Invoke, skipping those whose target is a destroyed Object, as Unity does.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        // Runtime listeners are not serialized: a copy made by Instantiate starts without them.
        [NonSerialized]
        private readonly List<Delegate> listeners = new List<Delegate>();

        // Persistent listeners (set in a scene or prefab file): a target and its method's name, serialized, so a
        // copy made by Instantiate calls the copy of its target.
        [SerializeField]
        private List<PersistentCall> persistentCalls = new List<PersistentCall>();

        [Serializable]
        private class PersistentCall
        {
            public Object target;

            public string methodName;
        }

        private protected void addPersistentCall(Delegate call)
        {
            persistentCalls.Add(new PersistentCall { target = (Object)call.Target, methodName = call.Method.Name });
        }

        private protected void addCall(Delegate call)
        {
            if (call != null)
            {
                listeners.Add(call);
            }
        }

        private protected void removeCall(Delegate call)
        {
            listeners.RemoveAll(l => l.Equals(call));
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        // The listeners to call now: added or removed ones during the call take effect on the next Invoke.
        private protected IEnumerable<T> callsToInvoke<T>() where T : Delegate
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                if (call.target != null)
                {
                    yield return (T)Delegate.CreateDelegate(typeof(T), call.target, call.methodName);
                }
            }
            foreach (Delegate call in listeners.ToArray())
            {
                if (!(call.Target is Object target) || target != null)
                {
                    yield return (T)call;
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            addCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            removeCall(call);
        }

        /// <summary>As the editor's UnityEventTools.AddPersistentListener: a listener the scene or prefab file holds.</summary>
        public void AddPersistentListener(UnityAction call)
        {
            addPersistentCall(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in callsToInvoke<UnityAction>())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            addCall(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            removeCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in callsToInvoke<UnityAction<T0>>())
            {
                call(arg0);
            }
        }
    }
}
