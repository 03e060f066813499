/*
 * Marks where construction items are placed on the dock. It reports the pose used for deploying
 * and shows or hides a part area object. It also uses an overlap query to check whether something
 * with a given component stands inside its box collider.
 */
using UnityEngine;

namespace Aquaponics.ConstructionSystem {
    public class ConstructionLoadingDock : Quantum.Core.Objects.MonoObject, IConstructionLoadingDock {

        #region Fields
        [SerializeField] private BoxCollider boxCollider;
        [SerializeField] private GameObject partLoadingArea;
        #endregion
        
        
        
        #region Main Thread
        protected override void onAwake() {
            base.onAwake();
            
            // Falls back to the first BoxCollider in its own hierarchy when none is assigned in
            // the inspector.
            if(boxCollider == null) {
                boxCollider = this.GetComponentInChildren<BoxCollider>();
            }
        }
        #endregion
        
        

        #region IConstructionLoadingDock implementation
        /// <summary>
        /// Builds the world-space box from the collider's center, half its size and its rotation.
        /// It returns true on the first overlapping collider whose object has a T component, and
        /// false when nothing matches.
        /// </summary>
        public bool isExistItem<T>() where T : Component {
            Vector3 boxCenter = boxCollider.transform.TransformPoint(boxCollider.center);
            Vector3 halfSize = boxCollider.size / 2;
            Quaternion orientation = boxCollider.transform.rotation;
            var colliders = Physics.OverlapBox(boxCenter, halfSize, orientation);
                        
            foreach(Collider collider in colliders) {
                if(collider.GetComponent<T>() != null) {
                    return true;
                }
            }
            
            return false;
        }
        
        public Transform getDeployTransform() {
            return transform;
        }
        
        public void showPartLoadingArea() {
            // The part area is optional; without one, showing and hiding do nothing.
            if(partLoadingArea == null) {
                return;
            }
            
            partLoadingArea.SetActive(true);
        }
        
        public void hidePartLoadingArea() {
            if(partLoadingArea == null) {
                return;
            }
            
            partLoadingArea.SetActive(false);
        }
        #endregion
    }
}
