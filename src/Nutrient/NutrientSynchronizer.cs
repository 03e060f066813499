/*
 * Brings the number of visual nutrient items in a NutrientObject's storage in line with its
 * record's nutrient count. Each notification from NutrientObject starts a coroutine that waits for
 * the end of the frame and then adds or removes item instances until the stored count matches.
 */
using Quantum.Core.Objects;
using Sandbox;
using System.Collections;
using UnityEngine;

namespace Nutrient
{
    public class NutrientSynchronizer : MonoObject
    {
        [SerializeField]
        private DatabaseNutrient databaseNutrient;

        protected override void onAwake()
        {
            base.onAwake();
        }

        protected override void onStart()
        {
            base.onStart();

        }

        private void syncNutrient(NutrientTransient _nutrientTransient, INutrientObject _nutrientObject)
        {
            StartCoroutine(coroutineSyncNutrient(_nutrientTransient, _nutrientObject));
        }

        private IEnumerator coroutineSyncNutrient(NutrientTransient _nutrientTransient, INutrientObject _nutrientObject)
        {
            // Deferring to the end of the frame lets work in the same frame finish first, such as
            // the NetworkServer.Spawn that follows setTransient on deployment.
            yield return new WaitForEndOfFrame();

            syncVisual(_nutrientTransient, _nutrientObject);
        }

        private void syncVisual(NutrientTransient _nutrientTransient, INutrientObject _nutrientObject)
        {
            if (_nutrientTransient == null)
            {
                return;
            }

            var storage = _nutrientObject.getNutrientStorage();
            var storageObjects = storage.getStorageObjects();
            var currentCommodityCount = storageObjects.Count;
            var commodityCount = _nutrientTransient.getNutrientCount();
            // The container's RandomAreaPicker both parents the new items and picks their
            // positions.
            var randomAreaPicker = storage.getContainer().GetComponent<RandomAreaPicker>();

            // Example: 2 items shown and a count of 5 gives 3 new instances. If the prefab lookup
            // returns null, that item is skipped and fewer than 5 remain.
            if (currentCommodityCount < commodityCount)
            {
                var count = commodityCount - currentCommodityCount;
                for (var i = 0; i < count; i++)
                {
                    var commodityPrefab = databaseNutrient.getPrefabNutrientItem(_nutrientTransient.getPersistentId());
                    if (commodityPrefab != null)
                    {
                        var commodityObject = Instantiate(commodityPrefab, randomAreaPicker.transform);
                        commodityObject.transform.position = randomAreaPicker.getRandomPosition();

                        // Colliders on the new items are turned off, so they take no part in
                        // collisions or raycasts.
                        disableColliders(commodityObject);

                        storage.add(commodityObject);
                    }
                }

                return;
            }

            // Example: 5 items and a count of 2 removes indices 4, 3 and 2, trimming from the end
            // of the list, and destroys each one.
            if (currentCommodityCount > commodityCount)
            {
                var count = currentCommodityCount - commodityCount;
                for (int i = 0; i < count; i++)
                {
                    var commodityObject = storageObjects[currentCommodityCount - 1 - i];
                    storage.remove(commodityObject);

                    if (storage != null)
                        Destroy(commodityObject);
                }

                return;
            }
        }

        private static void disableColliders(GameObject _commodityObject)
        {
            foreach (var collider in _commodityObject.GetComponentsInChildren<Collider>())
            {
                collider.enabled = false;
            }
        }

        public void onNutrientTransientChanged(NutrientTransient _transient, INutrientObject _nutrientObject)
        {
            syncNutrient(_transient, _nutrientObject);
        }
    }
}
