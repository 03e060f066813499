// Stands in for the Unity Input System (not available here): the host's entry. It presses keyboard keys and
// named actions as a player's devices would; presses end at the start of a later frame, before Update.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine.InputSystem.Interactions;

namespace UnityEngine.InputSystem
{
    public static class InputSystemFeed
    {
        private const float epsilon = 1e-4f;
        private static readonly List<WeakReference<InputAction>> actions = new List<WeakReference<InputAction>>();
        private static readonly List<Press> presses = new List<Press>();
        private static readonly HoldInteraction hold = new HoldInteraction();
        private static readonly PressInteraction press = new PressInteraction();
        private static Vector2? pointer;
        private static int lastFrame;

        /// <summary>How long an action with a Hold interaction must be held before it is performed.</summary>
        public static float holdTime { get; set; } = 0.4f;

        /// <summary>Where the pointer is (the centre of the screen unless set): what actions bound to a
        /// "/position" read.</summary>
        public static Vector2 pointerPosition
        {
            get => pointer ?? new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
            set => pointer = value;
        }

        /// <summary>
        /// Presses a key for the next frame (Keyboard.current's key: isPressed, wasPressedThisFrame; and the
        /// legacy Input key of that name). Names: "Z", "zKey", "Slash", "1" or "Digit1", "F9"... False if no
        /// key has that name.
        /// </summary>
        public static bool pressKey(string keyName)
        {
            prepare();
            string name = keyName.Trim();
            if (name.Length > 3 && name.EndsWith("Key", StringComparison.OrdinalIgnoreCase))
            {
                name = name.Substring(0, name.Length - 3);
            }
            if (name.Length == 1 && char.IsDigit(name[0]))
            {
                name = "Digit" + name;
            }
            if (name.Length == 0 || !char.IsLetter(name[0]))
            {
                return false;
            }
            bool found = false;
            if (Enum.TryParse(name, true, out Key key) && key != Key.None && Enum.IsDefined(key))
            {
                found = true;
                Keyboard.current[key].press(Time.frameCount + 1);
                addKeyPress(new Press { key = Keyboard.current[key] });
            }
            string legacyName = name.StartsWith("Digit", StringComparison.OrdinalIgnoreCase) ? "Alpha" + name.Substring(5) : name;
            if (Enum.TryParse(legacyName, true, out KeyCode code) && code != KeyCode.None && Enum.IsDefined(code))
            {
                found = true;
                Input.Press(code);
                addKeyPress(new Press { legacy = code });
            }
            return found;
        }

        /// <summary>
        /// Presses every enabled action named MAP/ACTION in the live input classes (any map when map is
        /// empty): started (and performed) now, held for heldSeconds, canceled at the start of the frame
        /// after. An action with a Hold interaction held at least holdTime is performed only after holdTime,
        /// as a HoldInteraction; otherwise a Press interaction performs at once. While held it reads 1 (or
        /// value); an action bound to the pointer moves the pointer to value. Returns how many actions it
        /// reached (0: none enabled by that name).
        /// </summary>
        public static int pressAction(string map, string action, float heldSeconds = 0f, object value = null)
        {
            prepare();
            int reached = 0;
            foreach (InputAction a in live().Where(a => a.enabled && matches(a, map, action)).ToList())
            {
                if (!a.enabled)
                {
                    continue;
                }
                reached++;
                if (a.readsPointer && value != null)
                {
                    pointer = convert<Vector2>(value);
                }
                Press held = presses.Find(p => p.action == a);
                if (held != null)
                {
                    held.releaseAt = Math.Max(held.releaseAt, Time.time + heldSeconds);
                    continue;
                }
                bool useHold = a.hasHold && (!a.hasPress || heldSeconds >= holdTime - epsilon);
                Press record = new Press
                {
                    action = a,
                    releaseAt = Time.time + heldSeconds,
                    performAt = useHold ? Time.time + holdTime : float.MaxValue
                };
                presses.Add(record);
                a.begin(value, useHold ? hold : a.hasPress ? press : (IInputInteraction)null);
                if (!useHold)
                {
                    a.perform();
                }
            }
            return reached;
        }

        /// <summary>Drops every press without callbacks and forgets the pointer position (a new run).</summary>
        public static void reset()
        {
            foreach (Press p in presses)
            {
                p.action?.reset();
                p.key?.release();
                if (p.legacy != KeyCode.None)
                {
                    Input.Release(p.legacy);
                }
            }
            presses.Clear();
            pointer = null;
        }

        internal static void register(InputAction action)
        {
            actions.RemoveAll(r => !r.TryGetTarget(out _));
            actions.Add(new WeakReference<InputAction>(action));
        }

        internal static void forget(InputAction action)
        {
            presses.RemoveAll(p => p.action == action);
        }

        internal static TValue convert<TValue>(object value) where TValue : struct
        {
            if (value is TValue typed)
            {
                return typed;
            }
            if (value is IConvertible && typeof(TValue).IsPrimitive)
            {
                return (TValue)Convert.ChangeType(value, typeof(TValue), CultureInfo.InvariantCulture);
            }
            return default;
        }

        private static IEnumerable<InputAction> live()
        {
            foreach (WeakReference<InputAction> reference in actions.ToList())
            {
                if (reference.TryGetTarget(out InputAction action))
                {
                    yield return action;
                }
            }
        }

        private static bool matches(InputAction a, string map, string action)
        {
            return string.Equals(a.name, action, StringComparison.OrdinalIgnoreCase)
                && (string.IsNullOrEmpty(map) || string.Equals(a.map?.name, map, StringComparison.OrdinalIgnoreCase));
        }

        private static void addKeyPress(Press record)
        {
            record.frame = Time.frameCount + 1;
            Press held = presses.Find(p => p.key != null && p.key == record.key || p.legacy != KeyCode.None && p.legacy == record.legacy);
            if (held != null)
            {
                held.frame = record.frame;
                return;
            }
            presses.Add(record);
        }

        /// <summary>Hooks the frame (EngineLoop.Reset drops the hook) and drops presses of a previous run.</summary>
        private static void prepare()
        {
            if (Time.frameCount < lastFrame)
            {
                reset();
            }
            lastFrame = Time.frameCount;
            EngineLoop.OnFrameUpdate -= onFrame;
            EngineLoop.OnFrameUpdate += onFrame;
        }

        /// <summary>After Update: what is due is queued on the loop's context, so it runs at the start of the
        /// next frame, before Update, where Unity's input update raises callbacks.</summary>
        private static void onFrame()
        {
            lastFrame = Time.frameCount;
            foreach (Press p in presses.ToList())
            {
                if (p.action != null && !p.performed && Time.time >= p.performAt - epsilon && Time.time < p.releaseAt + epsilon)
                {
                    p.performed = true;
                    post(() =>
                    {
                        if (presses.Contains(p))
                        {
                            p.action.perform();
                        }
                    });
                }
                if (!p.releasing && due(p))
                {
                    p.releasing = true;
                    post(() => release(p));
                }
            }
        }

        private static bool due(Press p)
        {
            return p.action != null ? Time.time >= p.releaseAt - epsilon : Time.frameCount >= p.frame;
        }

        private static void release(Press p)
        {
            if (!presses.Contains(p))
            {
                return;
            }
            if (p.action == null && Time.frameCount < p.frame || p.action != null && Time.time < p.releaseAt - epsilon)
            {
                p.releasing = false;
                return;
            }
            presses.Remove(p);
            p.key?.release();
            if (p.legacy != KeyCode.None)
            {
                Input.Release(p.legacy);
            }
            p.action?.end();
        }

        private static void post(Action callback)
        {
            SynchronizationContext loop = SynchronizationContext.Current;
            if (loop == null)
            {
                callback();
                return;
            }
            loop.Post(_ => callback(), null);
        }

        private sealed class Press
        {
            public InputAction action;
            public Controls.ButtonControl key;
            public KeyCode legacy;
            public int frame;
            public float releaseAt;
            public float performAt = float.MaxValue;
            public bool performed;
            public bool releasing;
        }
    }
}
