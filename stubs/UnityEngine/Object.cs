// Stand-in for UnityEngine.Object (the Unity engine is not available here): Unity's null semantics,
// Instantiate as a deep copy of a GameObject tree with references inside the copy remapped,
// Destroy at the end of the frame, FindObjectOfType(s), DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        DontSaveInEditor = 4,
        NotEditable = 8,
        DontSaveInBuild = 16,
        DontUnloadUnusedAsset = 32,
        DontSave = 52,
        HideAndDontSave = 61
    }

    public class Object
    {
        private static int nextInstanceId = 1;
        private readonly int instanceId = nextInstanceId++;
        internal bool destroyed;
        private string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public HideFlags hideFlags { get; set; }

        public override string ToString()
        {
            // This gives the short type name, as "Cube (GameObject)", unlike Unity, which writes
            // the full type name, as "Cube (UnityEngine.GameObject)".
            return name + " (" + GetType().Name + ")";
        }

        public override bool Equals(object other)
        {
            if (other is Object o)
            {
                return this == o;
            }
            return other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        internal static bool isAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aAlive = isAlive(a);
            bool bAlive = isAlive(b);
            if (!aAlive || !bAlive)
            {
                return !aAlive && !bAlive;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return isAlive(o);
        }

        // ---- Instantiate ----

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)instantiateInternal(original, null, null, null, true);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)instantiateInternal(original, parent, null, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            return (T)instantiateInternal(original, parent, null, null, instantiateInWorldSpace);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)instantiateInternal(original, null, position, rotation, true);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)instantiateInternal(original, parent, position, rotation, true);
        }

        public static Object Instantiate(Object original)
        {
            return instantiateInternal(original, null, null, null, true);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return instantiateInternal(original, parent, null, null, false);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return instantiateInternal(original, null, position, rotation, true);
        }

        private static Object instantiateInternal(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldSpace)
        {
            if (!isAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is ScriptableObject so)
            {
                ScriptableObject copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                copySerializedFields(so, copy, map);
                copy.name = so.name + "(Clone)";
                copy.engineCreated();
                return copy;
            }
            GameObject sourceObject = original is Component c ? c.gameObject : (GameObject)original;
            var mapping = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            using (EngineLoop.suspendLifecycle())
            {
                clone = cloneTree(sourceObject, mapping);
                foreach (var pair in mapping.ToList())
                {
                    if (pair.Key is Component src && !(src is Transform))
                    {
                        copySerializedFields(src, (Component)pair.Value, mapping);
                    }
                }
                clone.name = sourceObject.name + "(Clone)";
                Transform t = clone.transform;
                Vector3 localPos = sourceObject.transform.localPosition;
                Quaternion localRot = sourceObject.transform.localRotation;
                if (parent != null)
                {
                    t.SetParent(parent, false);
                    if (position.HasValue)
                    {
                        t.position = position.Value;
                        t.rotation = rotation.Value;
                    }
                    else if (worldSpace)
                    {
                        t.position = localPos;
                        t.rotation = localRot;
                    }
                }
                else if (position.HasValue)
                {
                    t.localPosition = position.Value;
                    t.localRotation = rotation.Value;
                }
            }
            EngineLoop.awakeTree(clone);
            return original is Component oc ? (Object)mapping[oc] : clone;
        }

        private static GameObject cloneTree(GameObject source, Dictionary<object, object> mapping)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.setActiveQuiet(source.activeSelf);
            if (source.transform is RectTransform sourceRect)
            {
                ((RectTransform)copy.addComponentQuiet(typeof(RectTransform))).copyRect(sourceRect);
            }
            mapping[source] = copy;
            mapping[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.getComponentList())
            {
                if (component is Transform)
                {
                    continue;
                }
                Component c = copy.addComponentQuiet(component.GetType());
                if (component is Behaviour b)
                {
                    ((Behaviour)c).setEnabledQuiet(b.enabled);
                }
                mapping[component] = c;
            }
            foreach (Transform child in source.transform.getChildList())
            {
                GameObject childCopy = cloneTree(child.gameObject, mapping);
                childCopy.transform.setParentQuiet(copy.transform);
            }
            return copy;
        }

        internal static bool isSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute)))
            {
                return false;
            }
            // An auto-property's backing field is never copied here, even when marked [field:
            // SerializeField], unlike Unity, which serializes such a field.
            if (f.Name.Contains("k__BackingField"))
            {
                return false;
            }
            return f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.IsDefined(typeof(SerializeReference));
        }

        internal static IEnumerable<FieldInfo> allFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return f;
                }
            }
        }

        private static void copySerializedFields(object source, object target, Dictionary<object, object> mapping)
        {
            foreach (FieldInfo f in allFields(source.GetType()))
            {
                if (isSerializedField(f) || (source is Object == false))
                {
                    object value = copyValue(f.GetValue(source), mapping);
                    if (!ReferenceEquals(value, notSerialized))
                    {
                        f.SetValue(target, value);
                    }
                }
            }
        }

        private static object copyValue(object value, Dictionary<object, object> mapping)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                return mapping.TryGetValue(o, out object mapped) ? mapped : o;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType && !hasReferenceFields(type))
            {
                return value;
            }
            if (type.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    copy.SetValue(copyItem(source.GetValue(i), mapping), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList source = (IList)value;
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in source)
                {
                    copy.Add(copyItem(item, mapping));
                }
                return copy;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.Namespace?.StartsWith("System") != true)
            {
                // Unity serializes a [Serializable] class inline, so two fields sharing one
                // instance get two separate copies. Here the mapping makes them share one copy.
                // Private fields without [SerializeField] are also copied here, unlike Unity,
                // which skips them.
                if (mapping.TryGetValue(value, out object already))
                {
                    return already;
                }
                object copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
                mapping[value] = copy;
                foreach (FieldInfo f in allFields(type))
                {
                    if (!f.IsStatic && !f.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        object v = copyValue(f.GetValue(value), mapping);
                        if (!ReferenceEquals(v, notSerialized))
                        {
                            f.SetValue(copy, v);
                        }
                    }
                }
                return copy;
            }
            // An input action embedded in a component: the copy answers the same action (the host presses
            // actions, not bindings, so one action serves both).
            if (value is UnityEngine.InputSystem.InputAction)
            {
                return value;
            }
            // Unity serializes no other type: the copy keeps its own initial value.
            return notSerialized;
        }

        private static readonly object notSerialized = new object();

        private static object copyItem(object item, Dictionary<object, object> mapping)
        {
            object copy = copyValue(item, mapping);
            return ReferenceEquals(copy, notSerialized) ? item : copy;
        }

        private static bool hasReferenceFields(Type type)
        {
            return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Any(f => !f.FieldType.IsValueType);
        }

        // ---- Destroy ----

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (!isAlive(obj))
            {
                return;
            }
            EngineLoop.scheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (isAlive(obj))
            {
                EngineLoop.destroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (go != null && go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            }
            else if (go != null)
            {
                go.dontDestroyOnLoad = true;
            }
        }

        // ---- Find ----

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T), false);
        }

        public static T FindObjectOfType<T>(bool includeInactive) where T : Object
        {
            return (T)FindObjectOfType(typeof(T), includeInactive);
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectOfType(type, false);
        }

        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            return EngineLoop.findObjects(type, includeInactive).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineLoop.findObjects(typeof(T), false).Cast<T>().ToArray();
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            return EngineLoop.findObjects(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return EngineLoop.findObjects(type, false).ToArray();
        }
    }
}
