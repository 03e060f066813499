/*
 * Switches between two groups of scene objects: lockedObjects are shown while locked and
 * unlockedObjects while unlocked. The state starts locked and is applied on start and again on
 * each lock or unlock call.
 */
using Quantum;
using Quantum.Core.Objects;
using System.Collections.Generic;
using UnityEngine;

namespace Aquaponics.FarmStore
{
    public class LockableObject : MonoObject
    {
        [SerializeField]
        private List<GameObject> lockedObjects = new List<GameObject>();

        [SerializeField]
        private List<GameObject> unlockedObjects = new List<GameObject>();

        /// <summary>
        /// Each change is applied by updateActiveObjects, which sets both groups together.
        /// </summary>
        private bool locked = true;

        protected override void onStart()
        {
            base.onStart();
            updateActiveObjects();
        }

        private void updateActiveObjects()
        {
            foreach (GameObject g in lockedObjects)
            {
                g.SetActive(locked);
            }
            foreach (GameObject g in unlockedObjects)
            {
                g.SetActive(!locked);
            }
        }

        public void unlockObject()
        {
            locked = false;
            updateActiveObjects();
        }

        public void lockObject()
        {
            locked = true;
            updateActiveObjects();
        }
    }
}
