// Stands in for the Unity Input System (not available here): the keyboard the game polls, with the keys it
// uses; the host presses them through InputSystemFeed.pressKey.
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    /// <summary>Keys the game polls, with Unity's values (Digit1..Digit9 are consecutive).</summary>
    public enum Key
    {
        None = 0,
        Slash = 9,
        P = 30,
        X = 38,
        Z = 40,
        Digit1 = 41,
        Digit2 = 42,
        Digit3 = 43,
        Digit4 = 44,
        Digit5 = 45,
        Digit6 = 46,
        Digit7 = 47,
        Digit8 = 48,
        Digit9 = 49
    }

    public class Keyboard
    {
        private readonly Dictionary<Key, KeyControl> keys = new Dictionary<Key, KeyControl>();

        public static Keyboard current { get; } = new Keyboard();

        public KeyControl this[Key key]
        {
            get
            {
                if (!keys.TryGetValue(key, out KeyControl control))
                {
                    control = new KeyControl();
                    keys[key] = control;
                }
                return control;
            }
        }

        public KeyControl digit1Key => this[Key.Digit1];

        public KeyControl digit2Key => this[Key.Digit2];

        public KeyControl pKey => this[Key.P];

        public KeyControl xKey => this[Key.X];

        public KeyControl zKey => this[Key.Z];

        public KeyControl slashKey => this[Key.Slash];
    }
}
