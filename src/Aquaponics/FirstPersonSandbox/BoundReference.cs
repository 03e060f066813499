/*
 * Exposes a designated collider whose bounds stand in for an object's footprint, plus an optional
 * renderer that can be shown or hidden. If no renderer is assigned, it falls back to the renderer
 * on the same GameObject when the object starts.
 */
using Quantum.Core.Objects;
using UnityEngine;

namespace Aquaponics.FirstPersonSandbox {
    public class BoundReference : MonoObject {
        [SerializeField] Collider boundCollider;
        [SerializeField] Renderer renderer;

        protected override void onStart() {
            base.onStart();

            if (!renderer) {
                renderer = GetComponent<Renderer>();
            }
        }

        public void showRenderer() {
            // The null check lets callers toggle visibility even when the object has no renderer
            // at all.
            if (renderer) renderer.enabled = true;
        }

        public void hideRenderer() {
            if (renderer) renderer.enabled = false;
        }

        public Bounds getBounds() {
            // Reads the assigned collider with no null check, so a bound reference without a
            // collider set will throw here.
            return boundCollider.bounds;
        }

        public Collider getCollider() {
            return boundCollider;
        }
    }
}
