// Stands in for the Unity Input System (not available here): InputAction and InputActionMap, fed by the
// host through InputSystemFeed instead of devices and bindings.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.Interactions;

namespace UnityEngine.InputSystem
{
    public sealed class InputAction
    {
        private readonly ButtonControl control = new ButtonControl();
        private readonly string binding;
        private IInputInteraction interaction;
        private object value;

        /// <summary>
        /// Unlike Unity's constructor, which sets up the binding against devices, this one keeps
        /// the binding only to test its "/position" ending, and reads interactions only by the
        /// names Hold and Press, dropping parameters such as a duration.
        /// </summary>
        public InputAction(string name = null, string binding = null, string interactions = null)
        {
            this.name = name;
            this.binding = binding;
            foreach (string part in (interactions ?? "").Split(',', ';'))
            {
                string kind = part.Split('(')[0].Trim();
                hasHold |= kind.Equals("Hold", StringComparison.OrdinalIgnoreCase);
                hasPress |= kind.Equals("Press", StringComparison.OrdinalIgnoreCase);
            }
            InputSystemFeed.register(this);
        }

        public event Action<CallbackContext> started;

        public event Action<CallbackContext> performed;

        public event Action<CallbackContext> canceled;

        public string name { get; }

        public bool enabled { get; private set; }

        internal InputActionMap map { get; set; }

        internal bool hasHold { get; }

        internal bool hasPress { get; }

        internal bool inProgress { get; private set; }

        /// <summary>Bound to the pointer position: reads InputSystemFeed.pointerPosition at all times.</summary>
        internal bool readsPointer => binding != null && binding.EndsWith("/position", StringComparison.OrdinalIgnoreCase);

        public void Enable()
        {
            enabled = true;
        }

        /// <summary>Disabling an action in progress cancels it, as in Unity.</summary>
        public void Disable()
        {
            if (inProgress)
            {
                InputSystemFeed.forget(this);
                end();
            }
            enabled = false;
        }

        /// <summary>
        /// A value of another type is converted when both are primitive and otherwise gives the
        /// default, where Unity throws InvalidOperationException for a type the bound control does
        /// not produce.
        /// </summary>
        public TValue ReadValue<TValue>() where TValue : struct
        {
            return InputSystemFeed.convert<TValue>(currentValue());
        }

        private object currentValue()
        {
            if (readsPointer)
            {
                return InputSystemFeed.pointerPosition;
            }
            return inProgress ? value ?? 1f : null;
        }

        internal void begin(object pressValue, IInputInteraction pressInteraction)
        {
            inProgress = true;
            value = pressValue;
            interaction = pressInteraction;
            control.press(Time.frameCount + 1);
            raise(started);
        }

        internal void perform()
        {
            if (inProgress)
            {
                raise(performed);
            }
        }

        internal void end()
        {
            if (!inProgress)
            {
                return;
            }
            inProgress = false;
            control.release();
            raise(canceled);
            value = null;
            interaction = null;
        }

        /// <summary>Drops a press without callbacks (state left over from a previous run).</summary>
        internal void reset()
        {
            inProgress = false;
            control.release();
            value = null;
            interaction = null;
        }

        /// <summary>Unity catches and logs what a callback throws, and goes on with the others.</summary>
        private void raise(Action<CallbackContext> callbacks)
        {
            if (callbacks == null)
            {
                return;
            }
            CallbackContext context = new CallbackContext(this, control, interaction);
            foreach (Action<CallbackContext> callback in callbacks.GetInvocationList())
            {
                try
                {
                    callback(context);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        public struct CallbackContext
        {
            internal CallbackContext(InputAction action, InputControl control, IInputInteraction interaction)
            {
                this.action = action;
                this.control = control;
                this.interaction = interaction;
            }

            public InputAction action { get; }

            public InputControl control { get; }

            public IInputInteraction interaction { get; }

            public TValue ReadValue<TValue>() where TValue : struct
            {
                return action.ReadValue<TValue>();
            }
        }
    }

    public sealed class InputActionMap
    {
        private readonly List<InputAction> actions = new List<InputAction>();

        public InputActionMap(string name = null)
        {
            this.name = name;
        }

        public string name { get; }

        /// <summary>True while any of its actions is enabled, as in Unity.</summary>
        public bool enabled => actions.Exists(a => a.enabled);

        public void Enable()
        {
            actions.ForEach(a => a.Enable());
        }

        public void Disable()
        {
            actions.ForEach(a => a.Disable());
        }

        internal void add(InputAction action)
        {
            action.map = this;
            actions.Add(action);
        }
    }

    public static class InputActionSetupExtensions
    {
        /// <summary>Adds an action; a binding ending in "/position" makes it read the pointer position.</summary>
        public static InputAction AddAction(this InputActionMap map, string name, string binding = null, string interactions = null)
        {
            // Unity's AddAction takes an action type and further options, with the type between
            // name and binding; here the binding comes right after the name.
            InputAction action = new InputAction(name, binding, interactions);
            map.add(action);
            return action;
        }
    }

    /// <summary>The value a PlayerInput message (e.g. OnArmAngle) carries; the host builds it.</summary>
    public class InputValue
    {
        private readonly object value;

        public InputValue(object value)
        {
            this.value = value;
        }

        public TValue Get<TValue>() where TValue : struct
        {
            return InputSystemFeed.convert<TValue>(value);
        }
    }
}
