// What a scene file does in Unity: objects with components, and their [SerializeField] fields set.
// UI fields (texts, buttons, sliders, toggles, dropdowns, input fields, images, transforms) left unset are
// wired to a child object named after the field, so a script can click or read it by that name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Quantum.Core.View;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class SceneKit
    {
        private static readonly Type[] wiredTypes =
        {
            typeof(TMP_Text), typeof(TextMeshProUGUI), typeof(Button), typeof(Slider), typeof(Toggle),
            typeof(TMP_Dropdown), typeof(TMP_InputField), typeof(Image), typeof(CanvasGroup), typeof(RectTransform),
            typeof(Transform), typeof(GameObject)
        };

        /// <summary>The game's small UI parts that a view owns: wired like the UI fields, their own fields too.</summary>
        public static readonly List<Type> Parts = new List<Type>
        {
            typeof(Aquaponics.Cashier.CashierMachine.StoreLevel), typeof(Aquaponics.Cashier.CashierMachine.StoreBalance),
            typeof(Aquaponics.Tablet.TabButton), typeof(EditPrioritize.EditPrioritizeView),
            typeof(Aquaponics.Tablet.SingleEmployeeStatsBar), typeof(Aquaponics.Tablet.SingleEmployeeRoleDropdown),
            typeof(Hydroponic.DailyReport.SingleContentReport), typeof(Aquaponics.Tablet.SingleStepperNumberWithInput)
        };

        /// <summary>A new object, inactive until Activate, under the parent if one is given.</summary>
        public static GameObject Make(string name, Transform parent = null)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            else
            {
                go.SetActive(false);
            }
            return go;
        }

        /// <summary>Adds the component, sets the named fields, wires the UI fields left unset.</summary>
        public static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component
        {
            T component = go.GetComponent<T>() ?? go.AddComponent<T>();
            if (component is CanvasView && go.GetComponent<Canvas>() == null)
            {
                go.AddComponent<Canvas>();
            }
            foreach ((string field, object value) in fields)
            {
                Set(component, field, value);
            }
            Wire(component);
            return component;
        }

        public static void Set(object target, string field, object value)
        {
            FieldInfo info = fieldsOf(target.GetType()).FirstOrDefault(f => f.Name == field);
            if (info == null)
            {
                throw new ArgumentException(target.GetType().Name + " has no field " + field);
            }
            info.SetValue(target, value);
        }

        private static IEnumerable<FieldInfo> fieldsOf(Type type)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return f;
                }
            }
        }

        /// <summary>Gives each unset serialized UI field a child object named after it.</summary>
        public static void Wire(Component component)
        {
            // Texts last, so that a "yes_txt" goes inside its "yes_btn", as a button's label.
            foreach (FieldInfo f in fieldsOf(component.GetType()).OrderBy(f => typeof(TMP_Text).IsAssignableFrom(f.FieldType) ? 1 : 0))
            {
                bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField));
                if (!serialized || f.IsStatic || !(wiredTypes.Contains(f.FieldType) || Parts.Contains(f.FieldType)))
                {
                    continue;
                }
                object current = f.GetValue(component);
                if (current is UnityEngine.Object o && o != null)
                {
                    continue;
                }
                f.SetValue(component, Child(labelOwner(component, f.Name) ?? component.transform, f.Name, f.FieldType));
            }
        }

        /// <summary>The button a "name_txt" field labels ("name_btn"), its own label removed; else null.</summary>
        private static Transform labelOwner(Component component, string field)
        {
            if (!field.EndsWith("_txt"))
            {
                return null;
            }
            string buttonField = field.Substring(0, field.Length - 4) + "_btn";
            Button button = fieldsOf(component.GetType()).FirstOrDefault(f => f.Name == buttonField)?.GetValue(component) as Button;
            if (button == null)
            {
                return null;
            }
            Transform label = button.transform.Find("Label");
            if (label != null)
            {
                UnityEngine.Object.DestroyImmediate(label.gameObject);
            }
            return button.transform;
        }

        /// <summary>A child object holding one UI part; buttons, toggles and dropdowns get a label.</summary>
        public static object Child(Transform parent, string name, Type type)
        {
            GameObject go = Make(name, parent);
            if (type == typeof(GameObject))
            {
                return go;
            }
            if (type == typeof(Transform))
            {
                return go.transform;
            }
            if (type == typeof(TMP_Text))
            {
                type = typeof(TextMeshProUGUI);
            }
            Component part = go.AddComponent(type);
            if (part is Button || part is Toggle)
            {
                Make("Label", go.transform).AddComponent<TextMeshProUGUI>();
            }
            if (part is CanvasView)
            {
                go.AddComponent<Canvas>();
            }
            if (Parts.Contains(type))
            {
                Wire(part);
            }
            return part;
        }

        /// <summary>A button under the parent with its label.</summary>
        public static Button Button(Transform parent, string name, string label = "")
        {
            Button button = (Button)Child(parent, name, typeof(Button));
            button.GetComponentInChildren<TMP_Text>(true).text = label;
            return button;
        }

        /// <summary>Activates a scene root: Awake and OnEnable run, as when a scene loads.</summary>
        public static GameObject Activate(GameObject root)
        {
            root.SetActive(true);
            return root;
        }
    }
}
