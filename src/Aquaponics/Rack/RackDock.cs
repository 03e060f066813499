/*
 * Holds at most one rack object for a docking spot and tells a single listener whenever that slot
 * changes. setRackObject keeps the previous occupant, swaps in the new one and passes both to the
 * listener. It then shows the loading area only while a rack is docked; onStart hides it. The
 * dock's own transform supplies the center position and rotation.
 */
using Quantum.Core.Objects;
using UnityEngine;

namespace Aquaponics.Rack
{
    /// <summary>
    /// A RackDock is a station where the RackManager can put a Rack on.
    /// There can ONLY be one at a time.
    /// </summary>
    public class RackDock : QuantumNetworkBehaviour
    {
        [SerializeField] private GameObject loadingArea;
        /// <summary>
        /// Null means the dock is empty; isHasRackObject and the loading area both follow this
        /// field.
        /// </summary>
        private IRackObject currentRackObject;

        private IRackDockChangedListener listener;

        protected override void onStart()
        {
            base.onStart();
            setLoadingAreaStatus(false);
        }

        private void setLoadingAreaStatus(bool _status)
        {
            if (loadingArea)
            {
                loadingArea.SetActive(_status);
            }
        }

        public void setListener(IRackDockChangedListener _listener)
        {
            listener = _listener;
        }

        /// <summary>
        /// Passing null empties the dock. The listener is called on every call, even when the same
        /// object is set again.
        /// </summary>
        public void setRackObject(IRackObject _rackObject)
        {
            IRackObject prevRackObject = currentRackObject;
            currentRackObject = _rackObject;
            if (listener != null)
            {
                listener.onRackDockRackObjectChanged(prevRackObject, currentRackObject);
            }

            setLoadingAreaStatus(_rackObject != null);
        }

        public bool isHasRackObject()
        {
            return currentRackObject != null;
        }

        public Vector3 getCenterPosition()
        {
            return transform.position;
        }

        public Quaternion getCenterRotation()
        {
            return transform.rotation;
        }

        public IRackObject getRackObject()
        {
            return currentRackObject;
        }
    }
}
