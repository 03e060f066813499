/*
 * Keeps a box's visible contents and labels in step with its inventory transient. When a box
 * reports a transient change, the box is remembered and a coroutine waits a frame. It then adds or
 * removes commodity models in the box's sell storage so their count matches the transient's item
 * count. After another frame it rewrites every label with the commodity icon, translated name and
 * fill count. A language change re-runs only the label step, for the last box seen.
 */
using Aquaponics.Box;
using Aquaponics.Box.Data;
using Aquaponics.Commodity;
using Quantum.Core.Objects;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Aquaponics.Market.CommoditySynchronizer
{
    public class BoxCommoditySynchronizer : MonoObject, IListenerBoxTransientChanged, ILangSubscriber
    {
        /// <summary>
        /// Every label in this list shows the same icon and title.
        /// </summary>
        [SerializeField] private List<Label.LabelView> boxLabels = new List<Label.LabelView>();
        [SerializeField] private DatabaseCommodity databaseCommodity;

        private IBoxObject boxObject = null;

        protected override void onAwake()
        {
            base.onAwake();

            // Labels start blank, with no icon and an empty title, until a box reports its
            // contents.
            setLabels(null, "");
        }

        protected override void onStart()
        {
            base.onStart();

            Seed.Lang.subscribe(this);
        }

        private void OnDestroy()
        {
            boxObject = null;
            // Unsubscribing here stops the language service from calling back into a destroyed
            // object.
            Seed.Lang.unsubscribe(this);
        }

        private void syncCommodityOnBox(Quantum.Seed.Modules.Inventory.Data.ICarrierTransient _boxTransient, IBoxObject _boxObject)
        {
            // The work is deferred through a coroutine so it runs at frame ends rather than inside
            // the change notification.
            StartCoroutine(coroutineSyncCommodityOnBox(_boxTransient, _boxObject));
        }
        
        private System.Collections.IEnumerator coroutineSyncCommodityOnBox(Quantum.Seed.Modules.Inventory.Data.ICarrierTransient _boxTransient, IBoxObject _boxObject)
        {
            yield return new WaitForEndOfFrame();
                syncStorage(_boxTransient, _boxObject);
                
            // The second wait puts the label refresh one frame after the model sync.
            yield return new WaitForEndOfFrame();
                updateLabels(_boxObject);
        }

        private void updateLabels(IBoxObject _boxObject)
        {
            if (boxLabels == null || boxLabels.Count < 0) return;

            // A null transient or a commodity id of -1 both leave the labels blank.
            BoxTransient boxTransient = _boxObject.getTransient();
            
            Sprite boxIcon = null;
            string boxTitle = "";
            if (boxTransient != null)
            {
                int commodityId = boxTransient.getCommodityId();
                if (commodityId != -1)
                {
                    boxIcon = databaseCommodity.getIcon(commodityId);
                    boxTitle = databaseCommodity.getCommodityName(commodityId).translate();
                    if (boxTransient.isCarryingSpecial())
                    {
                        // A rich-text sprite tag adds a star icon to the title when the box
                        // carries special cargo.
                        boxTitle += " <sprite name=\"aqs_star\">";
                    }
                    int current = boxTransient.getSubItems().Count;
                    int max = _boxObject.getMaxStorageCount(boxTransient.getCommodityType());
                    // Example: 3 sub-items in a box that holds at most 5 of this commodity type
                    // give a title like "Tomato (3/5)".
                    boxTitle += string.Format(" ({0}/{1})", current, max);
                }
            }
            
            setLabels(boxIcon, boxTitle);
        }

        /// <summary>
        /// Applies one icon and title to all labels in the list.
        /// </summary>
        private void setLabels(Sprite _icon, string _title)
        {
            foreach(Label.LabelView _label in boxLabels)
            {
                _label.setIcon(_icon);
                _label.setTitle(_title);
            }
        }

        /// <summary>
        /// The diff is by count only. New items are assumed to be appended at the end of the
        /// transient list, and removed ones are taken from the end, so items are never matched by
        /// identity.
        /// </summary>
        private void syncStorage(Quantum.Seed.Modules.Inventory.Data.ICarrierTransient _boxTransient, IBoxObject _boxObject)
        {
            if (_boxTransient == null) return;

            // The storage holding the most objects stands for the box's current contents, and with
            // none the existing count is zero.
            var sellStorage = _boxObject.getSellStorageWithMostObject();
            
            var transientItems = _boxTransient.getSubItems();
            var existItems = sellStorage != null ? sellStorage.getStorageObjects() : new List<GameObject>();

            int existCount = existItems.Count;
            int newCount = transientItems.Count;

            if (existCount < newCount) // Create
            {
                int addedCount = newCount - existCount;
                for (int i = 0; i < addedCount; i++)
                {
                    // The index runs upward from the old count: 1 existing and 4 wanted creates
                    // items 1, 2 and 3.
                    int index = existCount + i;
                    var _commoditySellTransient = transientItems[index] as ICommoditySellTransient;
                    if (_commoditySellTransient != null)
                    {
                        var prefab = getPrefab(_commoditySellTransient);
                        if (prefab != null)
                        {
                            var _commodityObject = GameObject.Instantiate(prefab);
                            disableColliders(_commodityObject);

                            // The target storage is picked per item from the database type, Plant
                            // or otherwise Fish, so sellStorage can change inside the loop.
                            var sellDataType = databaseCommodity.getCommodityType(_commoditySellTransient.getPersistentId()) == ECommodityType.Plant ?  StorageSell.EStorageSellType.Plant : StorageSell.EStorageSellType.Fish;
                            sellStorage = _boxObject.getSellStorageByType(sellDataType);

                            var plot = sellStorage.getContainer();
                            // A missing container ends the whole sync without creating the
                            // remaining items.
                            if (plot == null) return;

                            _commodityObject.transform.SetParent(plot);
                            _commodityObject.transform.position = plot.transform.position;
                            _commodityObject.transform.rotation = plot.transform.rotation;

                            if (_commoditySellTransient.getCommoditySellType() == ECommoditySellType.Seed)
                            {
                                // Seeds are shown at the growth scale for age 0.1, which matches
                                // the seedling prefab chosen in getPrefab.
                                var commodityAge = 0.1f;
                                var commodityId = _commoditySellTransient.getPersistentId();
                                _commodityObject.transform.localScale = Vector3.one * databaseCommodity.getCurrentPhaseScale(commodityId, commodityAge);
                            }
                            else
                            {
                                _commodityObject.transform.localScale = Vector3.one;

                                // For plants only the model at index 0 stays visible, and for fish
                                // those at indices 0 and 1. With 4 items, plant indices 1 to 3 and
                                // fish indices 2 and 3 are hidden but still stored, so the counts
                                // stay in step.
                                var defPos = _commoditySellTransient.getType() == ECommodityType.Plant ? 0 : 1;
                                if (index > defPos)
                                {
                                    _commodityObject.SetActive(false);
                                }
                            }

                            sellStorage.add(_commodityObject);
                        }
                    }
                }
            }
            else if (existCount > newCount) // Remove
            {
                int removeCount = existCount - newCount;
                for (int r = 0; r < removeCount; r++)
                {
                    // Removal works from the end: 5 existing and 2 wanted removes indices 4, 3 and
                    // 2.
                    var commodityObject = existItems[(existCount - 1) - r];
                    if (sellStorage != null)
                    {
                        sellStorage.remove(commodityObject);
                        UnityEngine.Object.Destroy(commodityObject);
                    }
                }
            }
        }

        /// <summary>
        /// Every child collider of a displayed model is turned off, so the model takes no part in
        /// physics or raycasts.
        /// </summary>
        private static void disableColliders(GameObject _commodityObject)
        {
            foreach (var bs in _commodityObject.GetComponentsInChildren<Collider>())
            {
                bs.enabled = false;
            }
        }

        private GameObject getPrefab(ICommoditySellTransient _commoditySellTransient)
        {
            var commodityId = _commoditySellTransient.getPersistentId();
            
            GameObject prefab = null;
            // Harvested goods use the sell prefab, and any other sell type uses the growth-phase
            // prefab at age 0.1.
            if (_commoditySellTransient.getCommoditySellType() == ECommoditySellType.Harvest)
            {
                prefab = databaseCommodity.getSellPrefab(commodityId);
            }
            else
            {
                var commodityAge = 0.1f;
                prefab = databaseCommodity.getCurrentPhasePrefab(commodityId, commodityAge);
            }

            return prefab;
        }

        public void onBoxTransientChanged(Quantum.Seed.Modules.Inventory.Data.ICarrierTransient _transient, IBoxObject _boxObject)
        {
            // The box is remembered so that a language change can refresh its labels later.
            boxObject = _boxObject;
            syncCommodityOnBox(_transient, _boxObject);
        }

        public void refreshTranslatedTexts()
        {
            // There is nothing to translate until a box has reported.
            if(boxObject != null)
            {
                updateLabels(boxObject);
            }
        }
    }
}
