/*
 * Sandbox item that lets another component assign the GameObject its clones are placed under.
 */
using Mirror;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.FSandbox;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Aquaponics.FirstPersonSandbox {
    public class SandboxItem : SandboxItemLogic {

        public void setItemCloneContainer(Transform _transform) {
            itemCloneContainer = _transform.gameObject;
        }
    }
}
