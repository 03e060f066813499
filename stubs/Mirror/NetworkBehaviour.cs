// Stand-in for Mirror's NetworkBehaviour (the Mirror package is not available here): the networked
// component's state (read from its NetworkIdentity), its virtual start/stop callbacks, and the SyncVar hooks:
// once a frame the loop compares each spawned behaviour's [SyncVar] fields with the last seen values and calls
// the hook (old, new) of each field that changed, as a host calls it when the field is set.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Mirror
{
    public class NetworkBehaviour : MonoBehaviour
    {
        /// <summary>Which side's changes are synced; kept only, one process is both sides.</summary>
        public SyncDirection syncDirection = SyncDirection.ServerToClient;

        private NetworkIdentity identityCache;
        private readonly List<SyncObject> syncObjects = new List<SyncObject>();
        internal object[] syncVarValues;

        protected NetworkBehaviour()
        {
            // Field initializers of the subclass have run by now: they are the SyncVars' first values.
            SyncVarHooks.snapshot(this);
        }

        public NetworkIdentity netIdentity
        {
            get
            {
                if (identityCache == null)
                {
                    identityCache = GetComponentInParent<NetworkIdentity>(true);
                }
                return identityCache;
            }
        }

        public bool isServer => netIdentity != null && netIdentity.isServer;

        public bool isClient => netIdentity != null && netIdentity.isClient;

        public bool isLocalPlayer => netIdentity != null && netIdentity.isLocalPlayer;

        public bool isOwned => netIdentity != null && netIdentity.isOwned;

        public uint netId => netIdentity != null ? netIdentity.netId : 0;

        public NetworkConnectionToClient connectionToClient => netIdentity != null ? netIdentity.connectionToClient : null;

        /// <summary>This component's index among its NetworkIdentity's NetworkBehaviours.</summary>
        public byte ComponentIndex => netIdentity != null ? (byte)Math.Max(0, Array.IndexOf(netIdentity.NetworkBehaviours, this)) : (byte)0;

        /// <summary>Registers a SyncDictionary of this component (Weaver does it for fields).</summary>
        protected void InitSyncObject(SyncObject syncObject)
        {
            if (syncObject == null)
            {
                throw new ArgumentNullException(nameof(syncObject), "Uninitialized SyncObject. Manually call the constructor on your SyncList, SyncSet, SyncDictionary or SyncField<T>");
            }
            syncObjects.Add(syncObject);
        }

        /// <summary>Weaver overrides this to return true.</summary>
        public virtual bool Weaved()
        {
            return false;
        }

        public virtual void OnStartServer()
        {
        }

        public virtual void OnStopServer()
        {
        }

        public virtual void OnStartClient()
        {
        }

        public virtual void OnStopClient()
        {
        }

        public virtual void OnStartLocalPlayer()
        {
        }
    }

    /// <summary>The SyncVar hook check: last seen values per behaviour, hooks found by name.</summary>
    internal static class SyncVarHooks
    {
        private sealed class SyncVarField
        {
            public FieldInfo field;
            public MethodInfo hook;
            public bool byReference;
        }

        private static readonly Dictionary<Type, SyncVarField[]> fieldsByType = new Dictionary<Type, SyncVarField[]>();

        private static SyncVarField[] fieldsOf(Type type)
        {
            if (fieldsByType.TryGetValue(type, out SyncVarField[] cached))
            {
                return cached;
            }
            var result = new List<SyncVarField>();
            for (Type t = type; t != null && t != typeof(NetworkBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    SyncVarAttribute attribute = field.GetCustomAttribute<SyncVarAttribute>();
                    if (attribute == null)
                    {
                        continue;
                    }
                    MethodInfo hook = null;
                    if (!string.IsNullOrEmpty(attribute.hook))
                    {
                        hook = findHook(t, attribute.hook, field.FieldType);
                        if (hook == null)
                        {
                            Debug.LogWarning($"SyncVar hook {attribute.hook}({field.FieldType.Name}, {field.FieldType.Name}) not found in {t.Name}");
                        }
                    }
                    bool byReference = !field.FieldType.IsValueType && field.FieldType != typeof(string);
                    result.Add(new SyncVarField { field = field, hook = hook, byReference = byReference });
                }
            }
            SyncVarField[] fields = result.ToArray();
            fieldsByType[type] = fields;
            return fields;
        }

        private static MethodInfo findHook(Type type, string name, Type fieldType)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                MethodInfo method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 2 && m.GetParameters().All(p => p.ParameterType.IsAssignableFrom(fieldType)));
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }

        /// <summary>Takes the current values as seen, without calling hooks.</summary>
        internal static void snapshot(NetworkBehaviour behaviour)
        {
            SyncVarField[] fields = fieldsOf(behaviour.GetType());
            behaviour.syncVarValues = new object[fields.Length];
            for (int i = 0; i < fields.Length; i++)
            {
                behaviour.syncVarValues[i] = fields[i].field.GetValue(behaviour);
            }
        }

        /// <summary>Calls the hook (old, new) of each SyncVar whose value changed since last seen.</summary>
        internal static void check(NetworkBehaviour behaviour)
        {
            SyncVarField[] fields = fieldsOf(behaviour.GetType());
            for (int i = 0; i < fields.Length; i++)
            {
                object current = fields[i].field.GetValue(behaviour);
                object last = behaviour.syncVarValues[i];
                bool changed = fields[i].byReference ? !ReferenceEquals(current, last) : !Equals(current, last);
                if (!changed)
                {
                    continue;
                }
                behaviour.syncVarValues[i] = current;
                if (fields[i].hook == null)
                {
                    continue;
                }
                try
                {
                    fields[i].hook.Invoke(behaviour, new[] { last, current });
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
        }

        internal static void check(NetworkIdentity identity)
        {
            foreach (NetworkBehaviour behaviour in identity.NetworkBehaviours)
            {
                if (behaviour != null)
                {
                    check(behaviour);
                }
            }
        }

        internal static void snapshot(NetworkIdentity identity)
        {
            foreach (NetworkBehaviour behaviour in identity.NetworkBehaviours)
            {
                snapshot(behaviour);
            }
        }
    }
}
