/*
 * Invisible blocking volume that starts hidden, with its renderer and collider always switched
 * together so it shows only while it blocks.
 */
using Quantum.Core.Objects;
using Quantum.Seed.Modules.FSandbox;
using UnityEngine;

namespace Aquaponics.Rack {
    public class AreaBlocker : MonoObject {
        Renderer renderer;
        Collider collider;

        protected override void onStart() {
            base.onStart();
            // Both components are required; show and hide call them without null checks.
            renderer = GetComponent<Renderer>();
            collider = GetComponent<Collider>();
            hide();
        }

        public void show() {
            renderer.enabled = true;
            collider.enabled = true;
        }

        public void hide() {
            renderer.enabled = false;
            collider.enabled = false;
        }
    }
}
