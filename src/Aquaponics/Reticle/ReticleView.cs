/*
 * Crosshair view that hides whenever the cursor is shown and reappears whenever the cursor is
 * locked away.
 */
using Aquaponics.InputSystem;
using Quantum.Core.View;
using TMPro;
using UnityEngine;

namespace Aquaponics.Reticle {
    public class ReticleView : CanvasView, IListenerCursorSwitched {
        protected override void onStart() {
            base.onStart();
            
            CursorLockSwitcher.getInstance().subscribe(this);
        }

        public void onCursorSwitched(bool _isShow) {
            if (!_isShow)
                show();
            else
                hide();
        }
    }
}
