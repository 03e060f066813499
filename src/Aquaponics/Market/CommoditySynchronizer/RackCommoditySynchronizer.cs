/*
 * Keeps a rack's displayed commodity models and price tag in step with its inventory transient. A
 * transient change on an active object starts a coroutine. One frame later it adds or removes
 * models so their count matches the transient's item count, and a frame after that it rewrites the
 * price tag from the first item. New models are parented to the storage container, plants get a
 * stored per-axis child rotation, and special items get an effect child.
 */
using Quantum.Core.Objects;
using Aquaponics.Rack;
using Quantum.Seed.Modules.Language;
using Aquaponics.Commodity;
using System.Collections.Generic;
using UnityEngine;
using static Quantum.Seed.Modules.Language.LangExtension;

namespace Aquaponics.Market.CommoditySynchronizer
{
    public class RackCommoditySynchronizer : QuantumNetworkBehaviour, IListenerRackTransientChanged
    {
        [SerializeField] private DatabaseCommodity databaseCommodity;
        [SerializeField] private GameObject prefabSpecialEffect;
        public CommodityPersistent commodity;

        /// <summary>
        /// These lifecycle overrides only call the base implementations.
        /// </summary>
        protected override void onAwake()
        {
            base.onAwake();
        }
        public override void OnStartClient()
        {
            base.OnStartClient();
        }
        protected override void onStart()
        {
            base.onStart();
        }
        
        public void syncCommodityOnRack(Quantum.Seed.Modules.Inventory.Data.ICarrierTransient _rackTransient, IRackObject _rackObject)
        {
            // Unity cannot start a coroutine on an inactive object, so an inactive rack skips this
            // update.
            if(!gameObject.activeSelf) return;

            StartCoroutine(coroutineSyncCommodityOnRack(_rackTransient, _rackObject));
        }
        
        private System.Collections.IEnumerator coroutineSyncCommodityOnRack(Quantum.Seed.Modules.Inventory.Data.ICarrierTransient _rackTransient, IRackObject _rackObject)
        {
            yield return new WaitForEndOfFrame();
                syncStorage(_rackTransient, _rackObject);
            
            // The second wait puts the price tag update a frame after the models are synced.
            yield return new WaitForEndOfFrame();
                updatePriceTag(_rackTransient, _rackObject);
        }
        
        private void updatePriceTag(Quantum.Seed.Modules.Inventory.Data.ICarrierTransient _rackTransient, IRackObject _rackObject)
        {
            // The tag is made unclickable first and re-enabled only when an item is present, so an
            // empty or null rack never leaves a clickable tag.
            _rackObject.setClickablePriceTag(false);
            if (_rackTransient == null) return;

            var items = _rackTransient.getSubItems();
            if (items.Count > 0)
            {
                // The first item alone fills the tag, and the explicit cast throws if it is not a
                // sell transient.
                var commoditySellTransient = (ICommoditySellTransient)items[0] as ICommoditySellTransient;

                var name = commoditySellTransient.getName().translate();
                var price = commoditySellTransient.getSellPrice();
                var special = commoditySellTransient.isCommoditySpecial();
                _rackObject.setPriceTagView(name, price, special);
                _rackObject.setClickablePriceTag(true);
            }
            else
            {
                // An empty rack shows "-" with price -1 and no special mark.
                var name = "-";
                var price = -1;
                _rackObject.setPriceTagView(name, price, false);
            }
        }

        private void syncStorage(Quantum.Seed.Modules.Inventory.Data.ICarrierTransient _rackTransient, IRackObject _rackObject)
        {
            if (_rackTransient == null)
            {
                Debug.Log("[Rack]SynchronizerDatas: null");
                return;
            }

            // This uses the same count-only diff as the box: new items are assumed appended, and
            // removals come off the end.
            var sellStorage = _rackObject.getSellStorage();
            
            var transientItems = _rackTransient.getSubItems();
            var existItems = sellStorage.getStorageObjects();

            var existCount = existItems.Count;
            var newCount = transientItems.Count;
            
            if (existCount < newCount) // Create
            {
                var addedCount = newCount - existCount;
                for (int i = 0; i < addedCount; i++)
                {
                    // Example: 2 existing and 5 wanted creates models for items 2, 3 and 4.
                    var index = existCount + i; 
                    var _commoditySellTransient = transientItems[index] as ICommoditySellTransient;
                    if (_commoditySellTransient != null)
                    {
                        int commodityId = _commoditySellTransient.getPersistentId();
                        
                        GameObject prefab = databaseCommodity.getSellPrefab(commodityId);
                        // A commodity without a sell prefab is skipped, which leaves fewer models
                        // than items.
                        if (prefab == null) continue;

                        var plot = sellStorage.getContainer();
                        // A missing container stops the whole sync.
                        if (plot == null) return;

                        var commodityObject = deployCommodity(prefab, plot);
                        implementRandomRotation(commodityObject.transform, _commoditySellTransient);

                        if (_commoditySellTransient.isCommoditySpecial() && prefabSpecialEffect != null)
                        {
                            // The effect is a child placed 0.2 units above the model's local
                            // origin, so it moves with the model and is destroyed with it.
                            var fx = Instantiate(prefabSpecialEffect, commodityObject.transform);
                            fx.transform.localPosition = new Vector3(0, 0.2f, 0);
                            fx.SetActive(true);
                        }

                        sellStorage.add(commodityObject);
                    }
                }
            }
            else if (existCount > newCount) // Remove
            {
                var removeCount = existCount - newCount;
                for (int r = 0; r < removeCount; r++)
                {
                    // Example: 5 existing and 2 wanted removes indices 4, 3 and 2.
                    var commodityObject = existItems[(existCount - 1) - r];
                    sellStorage.remove(commodityObject);
                    if (sellStorage != null)
                    {
                        Destroy(commodityObject);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new instance as a child of the container, at the container's world position
        /// and rotation.
        /// </summary>
        private static GameObject deployCommodity(GameObject _commodityPrefab, Transform _rackContainer)
        {
            var commodityObject = Instantiate(_commodityPrefab);
            commodityObject.transform.SetParent(_rackContainer);
            commodityObject.transform.position = _rackContainer.transform.position;
            commodityObject.transform.rotation = _rackContainer.transform.rotation;
            return commodityObject;
        }

        /// <summary>
        /// Only plants are rotated, and only their first child. Each axis flag picks either the
        /// stored rotation's angle or the child's current world angle. For example, flags (false,
        /// true, false) with a stored y of 90 set y to 90 and leave x and z as they are.
        /// </summary>
        private void implementRandomRotation(Transform _commodity, ICommoditySellTransient _transient)
        {
            if (_transient.getType() != ECommodityType.Plant) return;

            if (_commodity.transform.childCount <= 0)
            {
                Debug.Log("Cannot Implement ChildRotation: child is null");
                return;
            }

            var _child = _commodity.transform.GetChild(0);
            if (_child == null)
            {
                Debug.Log("Cannot Implement ChildRotation: child is null");
                return;
            }

            var _rotation = _transient.getChildRotation();
            var _randomBool = _transient.getRandomRotationBool();

            var _cEuler = _rotation.eulerAngles;
            _child.transform.rotation = Quaternion.Euler(
                _randomBool.x ? _cEuler.x : _child.transform.rotation.eulerAngles.x,
                _randomBool.y ? _cEuler.y : _child.transform.rotation.eulerAngles.y,
                _randomBool.z ? _cEuler.z : _child.transform.rotation.eulerAngles.z);
        }

        public void onRackTransientChanged(Quantum.Seed.Modules.Inventory.Data.ICarrierTransient _transient, IRackObject _rack)
        {
            // The rack calls this when its transient changes.
            syncCommodityOnRack(_transient, _rack);
        }
    }
}
