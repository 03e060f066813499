using System.Collections.Generic;
using Quantum.Core.Common;
using UnityEngine;

namespace Aquaponics.InputSystem
{
    /// <summary>
    /// Shows the cursor for menus or hides and locks it for looking around, and tells its
    /// subscribers. Gameplay starts with the cursor locked.
    /// </summary>
    public class CursorLockSwitcher : DDOLSingleton<CursorLockSwitcher>
    {
        private readonly List<IListenerCursorSwitched> listeners = new List<IListenerCursorSwitched>();

        protected override void onAwake()
        {
            base.onAwake();
            applyCursor(false);
        }

        public void forceShowCursor(bool show)
        {
            applyCursor(show);

            // Listeners whose objects were destroyed (a scene unloaded) are dropped.
            listeners.RemoveAll(_listener => _listener is Object _object && _object == null);
            foreach (IListenerCursorSwitched _listener in listeners.ToArray())
            {
                _listener.onCursorSwitched(show);
            }
        }

        /// <summary>
        /// The new subscriber is told the current state at once.
        /// </summary>
        public void subscribe(IListenerCursorSwitched _listener)
        {
            if (!listeners.Contains(_listener))
            {
                listeners.Add(_listener);
            }

            _listener.onCursorSwitched(isCursorShown());
        }

        private static bool isCursorShown()
        {
            return Cursor.lockState != CursorLockMode.Locked;
        }

        private static void applyCursor(bool _show)
        {
            Cursor.lockState = _show ? CursorLockMode.None : CursorLockMode.Locked;
            Cursor.visible = _show;
        }
    }
}
