// Stand-in for UnityEngine.GameObject (the Unity engine is not available here): components, active state,
// tag, layer, scene membership and Find.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        private bool active = true;
        internal bool dontDestroyOnLoad;
        internal bool isPrefab;
        internal string sceneName;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool quiet)
        {
            this.name = name;
            isPrefab = EngineLoop.buildingPrefab;
            sceneName = SceneManager.activeSceneName;
            transform = new Transform();
            transform.attach(this);
            components.Add(transform);
            EngineLoop.register(this);
        }

        public Transform transform { get; private set; }

        public GameObject gameObject => this;

        /// <summary>
        /// Any string is stored and matched here; Unity rejects a tag that is not defined in its
        /// tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Any int is kept here; Unity accepts only layers 0 to 31 and logs an error otherwise.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf => active;

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !active)
                {
                    return false;
                }
                Transform parent = transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public Scene scene => new Scene(dontDestroyOnLoad || transform.root.gameObject.dontDestroyOnLoad ? "DontDestroyOnLoad" : sceneName);

        internal IReadOnlyList<Component> getComponentList()
        {
            return components;
        }

        internal void setActiveQuiet(bool value)
        {
            active = value;
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            active = value;
            bool isActive = activeInHierarchy;
            if (wasActive != isActive)
            {
                EngineLoop.activeChanged(this, isActive);
            }
        }

        public bool CompareTag(string value)
        {
            return tag == value;
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (needed != null && GetComponent(needed) == null)
                    {
                        AddComponent(needed);
                    }
                }
            }
            Component component = addComponentQuiet(componentType);
            EngineLoop.componentAdded(component);
            return component;
        }

        internal Component addComponentQuiet(Type componentType)
        {
            if (componentType == typeof(RectTransform))
            {
                return becomeRectTransform();
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.attach(this);
            components.Add(component);
            return component;
        }

        // Swaps the plain Transform for a RectTransform in place (see RectTransform.cs).
        private RectTransform becomeRectTransform()
        {
            if (transform is RectTransform existing)
            {
                return existing;
            }
            RectTransform rect = new RectTransform();
            rect.attach(this);
            transform.handOver(rect);
            components[components.IndexOf(transform)] = rect;
            transform.destroyed = true;
            transform = rect;
            return rect;
        }

        internal void removeComponent(Component component)
        {
            components.Remove(component);
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => isAlive(c) && type.IsInstanceOfType(c));
        }


        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null && !(component is Object o && o == null);
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => isAlive(c) && c is T).Cast<T>().ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponents<T>());
        }

        public Component[] GetComponents(Type type)
        {
            return components.Where(c => isAlive(c) && type.IsInstanceOfType(c)).ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        /// <summary>The object itself is always searched, active or not; its children only when active (or included).</summary>
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            return GetComponents(type).FirstOrDefault() ?? GetComponentsInChildren(type, includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var result = new List<Component>();
            collectInChildren(type, includeInactive, result);
            return result.ToArray();
        }

        private void collectInChildren(Type type, bool includeInactive, List<Component> result)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            result.AddRange(GetComponents(type));
            foreach (Transform child in transform.getChildList())
            {
                child.gameObject.collectInChildren(type, includeInactive, result);
            }
        }

        public T GetComponentInParent<T>()
        {
            return GetComponentInParent<T>(false);
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            return GetComponentsInParent<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    result.AddRange(t.gameObject.GetComponents<T>());
                }
            }
            return result.ToArray();
        }


        // ---- find ----

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.Trim('/').Split('/');
                foreach (GameObject root in EngineLoop.liveObjects().Where(g => g.transform.parent == null && g.activeInHierarchy && g.name == parts[0]))
                {
                    Transform found = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (found != null && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
                return null;
            }
            return EngineLoop.liveObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        }



        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag never defined just finds nothing here; Unity throws for an undefined tag.
            return EngineLoop.liveObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }

    }


}
