/*
 * Drives the ghost preview of an item that is being placed in the first-person sandbox. When the
 * screen clone is created, it finds the clone's collider and any bound reference, tints the clone
 * with the valid material, turns its colliders into triggers and registers itself as the clone's
 * focus listener. Each time the clone is moved to a raycast hit or rotated, it toggles the
 * colliders off and on and then recomputes validity from an overlap test and the hit distance. The
 * validity flags feed the tint, the focus message and the server's drop check. rtcDrop clears the
 * cached references so the next clone starts fresh.
 */
using Aquaponics.FocusItemInteraction;
using Aquaponics.InteractableSystem;
using Mirror;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.FSandbox;
using Quantum.Seed.Modules.FSandbox.Strategies;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Aquaponics.FirstPersonSandbox {
    public class HFSCloneObjectStrategy : CloneObjectStrategy, IInteractableObjectListener {
        [SerializeField] Material validMaterial;
        [SerializeField] Material invalidMaterial;
        [SerializeField] float    maxValidDistance = 3.5f;
        [SerializeField] float    focusDistance    = 30;

        /// <summary>
        /// Optional footprint for the current clone; when it is present, its bounds replace the
        /// clone collider's bounds in the overlap test.
        /// </summary>
        protected BoundReference objectBoundReference;
        Collider                 objectCollider;
        bool                     validPlacement, distanceValid;
        protected ICloneObjectMessage cloneObjectMessage;
        /// <summary>
        /// Cached results of the last validity check, read by the public getters and by
        /// getFocusedMessage.
        /// </summary>
        bool collideWithOther;

        protected override void onStart() {
            base.onStart();
            cloneObjectMessage = GetComponent<ICloneObjectMessage>();
        }

        protected override void placeItemAtHitPoint(RaycastHit _hit) {
            base.placeItemAtHitPoint(_hit);
            // The collider toggle runs before the validity update, so the overlap test reads
            // colliders that have just been re-enabled at the new position.
            temporaryReEnableCollider();
            updateValidStatus(_hit);
        }

        /// <summary>
        /// Switches the clone's collider and the bound collider off and immediately back on; it is
        /// called after each placement and each rotation.
        /// </summary>
        void temporaryReEnableCollider() {
            if (objectCollider) {
                objectCollider.enabled = false;
                objectCollider.enabled = true;
            }

            if (objectBoundReference) {
                objectBoundReference.getCollider().enabled = false;
                objectBoundReference.getCollider().enabled = true;
            }
        }

        void updateValidStatus(RaycastHit _hit) {
            collideWithOther = getCollideWithOther();
            distanceValid    = getDistanceValid(_hit);
            // Placement counts as valid only when nothing blocks it and the hit is close enough,
            // for example no overlap with a hit 2 m away gives valid, and no overlap with a hit 5
            // m away gives invalid.
            var valid = !collideWithOther && distanceValid;

            // Materials are swapped only when validity flips, not on every frame the clone moves.
            if (validPlacement != valid) {
                updateMaterials(valid);
            }

            validPlacement = valid;
        }

        void updateMaterials(bool _valid) {
            if (!objectCollider)
                return;

            // Every renderer under the clone is tinted, so multi-part models change colour as a
            // whole.
            Renderer[] renderers = objectCollider.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in renderers) {
                // Renderer.materials hands back a copy of the array, so the edited array has to be
                // assigned back for the change to take effect.
                var materials = r.materials;
                for (int i = 0; i < materials.Length; i++) {
                    // Every material slot is overwritten with the same material, whatever the
                    // renderer had before.
                    materials[i] = _valid ? validMaterial : invalidMaterial;
                }
                r.materials = materials;
            }
        }

        void updateCollidersToIsTrigger() {
            if (!objectCollider)
                return;

            Collider[] colliders = objectCollider.GetComponentsInChildren<Collider>();
            foreach (Collider c in colliders) {
                // Unity only lets a mesh collider act as a trigger when it is convex, so convexity
                // is forced before isTrigger is set.
                if (c is MeshCollider meshCollider) {
                    meshCollider.convex = true;
                }

                c.isTrigger = true;
            }
        }

        /// <summary>
        /// Empty override that does not call the base, so this strategy never builds a held clone
        /// and only the screen clone is used.
        /// </summary>
        protected override void createHeldItemClone(ISandboxItem _sandboxItem, Transform _parent) {
        }

        protected override void createScreenItemClone(ISandboxItem _sandboxItem) {
            base.createScreenItemClone(_sandboxItem);
            // Without a collider the clone gets no tint, no trigger setup and no listener, and the
            // validity checks later return false.
            objectCollider = screenClonedItem.GetComponentInChildren<Collider>();

            if (objectCollider == null)
                return;

            objectBoundReference = screenClonedItem.GetComponentInChildren<BoundReference>();

            if (objectBoundReference) {
                objectBoundReference.showRenderer();
            }

            // The clone starts as valid and tinted with the valid material; the first placement
            // update then corrects this if needed.
            validPlacement = true;
            updateMaterials(validPlacement);
            updateCollidersToIsTrigger();
            // The interactable is looked up on the collider's own GameObject, so the clone's focus
            // text comes from getFocusedMessage below.
            var objectInteraction = objectCollider.GetComponent<IInteractableObject>();
            if (objectInteraction != null) {
                objectInteraction.setFocusDistance(focusDistance);
                objectInteraction.setInteractableObjectListener(this);
            }
        }

        bool getCollideWithOther() {
            if(objectCollider == null)
                return default;
            
            Bounds bounds = getBounds();
            Vector3 center = bounds.center;
            Vector3 halfExtents = bounds.extents;

            // Bounds extents are half sizes, which is what OverlapBox expects; the box is rotated
            // to match the clone's transform.
            Collider[] results = Physics.OverlapBox(center, halfExtents, objectCollider.transform.rotation);

            foreach (Collider c in results) {
                // Colliders belonging to the clone itself, or to its bound reference, are skipped
                // so the clone never blocks itself.
                if (c.transform.IsChildOf(objectCollider.transform))
                    continue;
                
                if (objectBoundReference && objectBoundReference.getCollider() == c) {
                    continue;
                }

                // Skips anything on a ground layer; for example a collider on layer 8 gives the
                // bit 1 << 8 = 256, and if the ground mask contains 256 the floor does not count
                // as a collision.
                if ((groundLayer & (1 << c.gameObject.layer)) != 0) {
                    continue;
                }

                return true;
            }

            return false;
        }

        protected virtual Bounds getBounds() {
            // Subclasses can override this to supply a different footprint; by default the bound
            // reference wins over the clone collider.
            return objectBoundReference ? objectBoundReference.getBounds() : objectCollider.bounds;
        }

        protected override void onRotateY(InputAction.CallbackContext _context) {
            base.onRotateY(_context);
            // Rotating changes the clone's orientation, so the colliders are toggled here as well;
            // validity itself is recomputed on the next placement.
            temporaryReEnableCollider();
        }

        public override void rtcDrop(ISandboxItem _sandboxItem, Vector3 _position) {
            base.rtcDrop(_sandboxItem, _position);

            // Clearing the references turns the collision and distance checks into false and keeps
            // later updates from touching the dropped object.
            objectCollider = null;

            if (objectBoundReference) {
                // The footprint renderer, which was made visible when the clone was created, is
                // hidden again once the item is dropped.
                objectBoundReference.hideRenderer();
            }

            objectBoundReference = null;
        }

        bool getDistanceValid(RaycastHit _hit) {
            if (objectCollider == null)
                return default;
            
            // The limit is inclusive: with the default 3.5, a hit at exactly 3.5 is valid and one
            // at 3.6 is not.
            return _hit.distance <= maxValidDistance;
        }

        public bool isValidPlacement() {
            return validPlacement;
        }

        public bool isDistanceValid() {
            return distanceValid;
        }

        public bool isCollideWithOther() {
            return collideWithOther;
        }

        public void onFocus(float _distance) {
        }

        public void onLostFocus() {
        }

        public void onClick(EInteractionType _interactionType) {
        }

        public string getFocusedMessage() {
            var isValidPlacement = this.isValidPlacement();
            var isCollideWithOther = this.isCollideWithOther();
            // A sibling ICloneObjectMessage component, when present, takes over all focus text;
            // otherwise the built-in hints are used with the generic object name.
            if (cloneObjectMessage != null) {
                return cloneObjectMessage.getFocusedMessage(isValidPlacement, isDistanceValid(), isCollideWithOther);
            }
            
            if (isValidPlacement) {
                return OverlayInfoCreator.getClickToDeployObject(null);
            }
            
            // When placement is invalid and nothing collides, the only remaining cause is
            // distance, so the too-far text is the fallback.
            if (isCollideWithOther) {
                return OverlayInfoCreator.getInfoObjectCollide(null);
            }
            
            return OverlayInfoCreator.getInfoObjectTooFar(null);
        }

        void OnDrawGizmos() {
            if (objectCollider != null) {
                var bounds = getBounds();

                // Editor gizmo drawn at the footprint centre, green when placement is valid and
                // red when it is not.
                Gizmos.color = validPlacement ? Color.green : Color.red;
                Gizmos.DrawCube(bounds.center, bounds.extents);
            }
        }
    }
}
