/*
 * Shows a growbed model picked by a network-synced id, makes it interactive, and keeps its plant
 * and fish objects in step with a transient data object. When the id arrives (through the SyncVar
 * hook or in OnStartClient), the model is instantiated from the database, its meshes and colliders
 * are combined, and an outline, a hold interaction, the sandbox drop handler and one interactable
 * wrapper per storage object are attached. setTransient stores the data and, once a model exists,
 * syncs commodity objects into the storage slot whose id matches each commodity's slot id. A
 * server tick updates commodity health and growth and records harvest analytics. Focus, click and
 * hold events from the growbed, its storages and its commodities all go to one growbed listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aquaponics.AquaponicsGrowbed.Storage;
using Aquaponics.Commodity;
using Aquaponics.FirstPersonSandbox;
using Aquaponics.FocusItemInteraction;
using Aquaponics.InteractableSystem;
using Mirror;
using QuickOutlineExtensions;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.FSandbox;
using Quantum.Seed.Modules.Player;
using Quantum.Utils;
using UnityEngine;

namespace Aquaponics.InteractableGrowbed
{
    public class InteractableGrowbedItem : QuantumNetworkBehaviour, IInteractableGrowbed, IHoldInteractableObjectListener, IInteractableObjectListener, IInteractableGrowbedStorageListener, IInteractableCommodityListener, ICloneObjectMessage
    {
        /// <summary>
        /// Maps idGrowbed to the growbed prefab that gets instantiated under this object.
        /// </summary>
        [SerializeField] private AquaponicsGrowbed.DatabaseAquaponicsGrowbed databaseAquaponicsGrowbed;

        [SerializeField] private SandboxItem sandboxItem;

        [SerializeField] private Commodity.DatabaseCommodity databaseCommodity;

        /// <summary>
        /// Instantiated once per commodity, parented under the storage that holds it, and must
        /// carry an InteractableCommodity component.
        /// </summary>
        [SerializeField] private GameObject interactableCommodityPrefab;

        /// <summary>
        /// The same distance is handed to the hold interaction, each storage wrapper and each
        /// commodity, so they all become focusable from the same range.
        /// </summary>
        [SerializeField] private float focusDistance = 3.25f;

        /// <summary>
        /// -1 means no model yet: the hook ignores it, and OnStartClient only replays values other
        /// than -1.
        /// </summary>
        [SyncVar(hook = nameof(onUpdateIdGrowbed))] private int idGrowbed = -1;

        /// <summary>
        /// A null owner means nobody holds the growbed; cmd_setOwner keeps client authority in step
        /// with this value.
        /// </summary>
        [SyncVar] private NetworkIdentity owner;

        /// <summary>
        /// Expected to be an AquaponicsGrowbedTransient; most readers below cast it without a
        /// check, so they need it set first.
        /// </summary>
        private ITransient transient;

        private AquaponicsGrowbed.IAquaponicsGrowbedItem growbedItem;

        private Collider growbedCollider;
        private HoldInteractableObject holdInteractableObject;
        private Outline outline;


        /// <summary>
        /// Only onClick and onClickStorage guard against a null listener; every other forwarding
        /// call expects setGrowbedListener to have been called.
        /// </summary>
        private IInteractableGrowbedListener interactableGrowbedListener;

        /// <summary>
        /// Wrappers get slot ids from 1 upward in the order they are added, plant storages first
        /// and fish storages after.
        /// </summary>
        private List<IInteractableGrowbedStorage> storageObjects = new List<IInteractableGrowbedStorage>();
        private List<InteractableCommodity> commodities = new List<InteractableCommodity>();

        /// <summary>
        /// Both flags are recomputed by each server growth tick and stay stale between ticks.
        /// </summary>
        private bool anyCommoditySick;
        private bool harvestable;

        private float lastUpdateTime;

        private bool sandboxItemInitiated;

        public ITransient getTransient()
        {
            return transient;
        }

        #region detect growbed created from start server
        
        /// <summary>
        /// Raised on the server right after Mirror starts this object, so others can pick up
        /// growbeds that already exist at server start.
        /// </summary>
        public event Action<InteractableGrowbedItem> OnGrowbedStartServer;
        
        public override void OnStartServer()
        {
            base.OnStartServer();
            OnGrowbedStartServer?.Invoke(this);
        }

        #endregion

        #region growbed world item

        /// <summary>
        /// The hook is replayed here for a non-default id, so a client joining late also builds the
        /// model. The commodity loop then reads the transient, so setTransient must have run before
        /// this, and the storages must exist or deployCommodity skips each commodity.
        /// </summary>
        public override void OnStartClient()
        {
            base.OnStartClient();

            if (idGrowbed != -1)
            {
                onUpdateIdGrowbed(-1, idGrowbed);
            }

            foreach (var commodity in ((AquaponicsGrowbed.AquaponicsGrowbedTransient) getTransient()).getCommodities())
            {
                deployCommodity((ICommodityTransient) commodity);
            }
        }

        public void setIdGrowbed(int _idGrowbed)
        {
            idGrowbed = _idGrowbed;
        }

        public int getIdGrowbed()
        {
            return idGrowbed;
        }

        /// <summary>
        /// Reads the idGrowbed field instead of _newId. The two agree both when Mirror calls this
        /// as a hook and when OnStartClient replays it.
        /// </summary>
        private void onUpdateIdGrowbed(int _oldId, int _newId)
        {
            if (_newId == -1)
            {
                return;
            }

            var growbedPrefab = databaseAquaponicsGrowbed.getPrefab(idGrowbed);

            if (growbedPrefab == null)
            {
                Debug.LogWarning(string.Format("no growbed with id {0} exists", _newId));
                return;
            }

            // The new instance becomes the last child, so child 0 below is an earlier placeholder
            // if one exists. With no placeholder it is the new active instance, which the
            // activeSelf check keeps.
            var growbedInstance = Instantiate(growbedPrefab, transform);

            var dummyGrowbedObject = transform.GetChild(0).gameObject;

            // Only an inactive first child is removed, so an active placeholder stays beside the
            // real model.
            if (!dummyGrowbedObject.activeSelf)
            {
                Destroy(dummyGrowbedObject);
            }

            var growbedItem = growbedInstance.GetComponentInChildren<AquaponicsGrowbed.IAquaponicsGrowbedItem>();
            setGrowbedItem(growbedItem);
        }

        /// <summary>
        /// Any previous model is destroyed before the new one is taken, so only one model lives
        /// under this object. A null argument just clears it and skips the setup steps.
        /// </summary>
        private void setGrowbedItem(AquaponicsGrowbed.IAquaponicsGrowbedItem _growbedItem)
        {
            if (growbedItem != null)
            {
                growbedItem.destroyObject();
                growbedItem = null;
            }

            growbedItem = _growbedItem;

            if (growbedItem == null)
            {
                return;
            }

            // Runs before onCompleteAutoCollider, because initInteractableObject reads the
            // Collider from the model's root object.
            AutoMeshCollider.combineMeshesAndColliders(growbedItem.getGameObject(), true);
            onCompleteAutoCollider();
        }

        private void onCompleteAutoCollider()
        {
            initInteractableObject();
            initSandboxItem();
            initStorages();
        }

        /// <summary>
        /// Attaches the outline and the hold interaction to the model's root object. The outline
        /// starts hidden and only shows while the growbed is focused.
        /// </summary>
        private void initInteractableObject()
        {
            var gameObject = growbedItem.getGameObject();
            growbedCollider = gameObject.GetComponent<Collider>();

            outline = gameObject.AddComponent<Outline>();
            outline.setupWithDefaultOutlineConfig();
            setOutline(false);

            holdInteractableObject = gameObject.AddComponent<HoldInteractableObject>();
            holdInteractableObject.setInteractableObjectListener(this);
            holdInteractableObject.setFocusDistance(focusDistance);
            // The hold interaction reports back to this object, which forwards it as the growbed's
            // start, update, cancel and perform hold events.
            holdInteractableObject.setHoldDuration(1.5f);
        }

        private void initSandboxItem()
        {
            // The model may be replaced (the id hook runs again on a host), so the clone container
            // follows the current one; the drop handler is added once.
            sandboxItem.setItemCloneContainer(growbedItem.getTransform());

            if (sandboxItemInitiated)
            {
                return;
            }

            sandboxItemInitiated = true;

            sandboxItem.Server_OnDropped += SandboxItem_OnDropped;
        }
        
        /// <summary>
        /// Forwards a drop of the sandbox item to the listener as a finished move. The position and
        /// rotation are not used.
        /// </summary>
        private void SandboxItem_OnDropped(ISandboxItem _object, Vector3 _vector, Quaternion _quaternion)
        {
            interactableGrowbedListener.onMoveGrowbedCompleted(this);
        }

        #endregion

        #region storages

        /// <summary>
        /// Both lists are rebuilt from scratch for the current model. Commodity objects from an
        /// earlier model are no longer tracked after this.
        /// </summary>
        private void initStorages()
        {
            storageObjects.Clear();
            commodities.Clear();

            var plantStorage = growbedItem.getPlantStorage();
            var fishStorage = growbedItem.getFishStorage();

            addInteractableStorages(plantStorage);
            addInteractableStorages(fishStorage);
        }

        private void addInteractableStorages(IAquaponicsStorageItem _storageItem)
        {
            foreach (var storageObject in _storageItem.getStorageObjects())
            {
                addInteractableGrowbedStorage(_storageItem, storageObject);
            }
        }

        /// <summary>
        /// The slot id is the wrapper's 1-based position. For example, three plant storage objects
        /// get 1, 2 and 3, and the first fish storage object gets 4. Commodity slot ids must follow
        /// the same numbering to be found by getStorageInSlot.
        /// </summary>
        private void addInteractableGrowbedStorage(IAquaponicsStorageItem _storageItem, IAquaponicsStorageObject _storageObject)
        {
            IInteractableGrowbedStorage interactableGrowbedStorage = _storageObject.getGameObject().AddComponent<InteractableGrowbedStorageObject>();

            interactableGrowbedStorage.setGrowbedStorageListener(this);
            interactableGrowbedStorage.setIdSlot(storageObjects.Count + 1);
            interactableGrowbedStorage.setStorageItem(_storageItem);
            interactableGrowbedStorage.setFocusDistance(focusDistance);

            storageObjects.Add(interactableGrowbedStorage);
        }

        #endregion

        #region transient

        /// <summary>
        /// Before a model exists only the field is updated. Commodities are then deployed by
        /// OnStartClient, or by the next transient set after the model is built.
        /// </summary>
        private void onUpdateTransient(ITransient _old, ITransient _newTransient)
        {
            if (growbedItem == null)
            {
                return;
            }

            growbedItem.setTransient(_newTransient);
            syncCommodities((AquaponicsGrowbed.AquaponicsGrowbedTransient) _newTransient);
        }

        /// <summary>
        /// Matching uses each transient's getId. The first pass deploys ids not yet shown. The
        /// second pass runs backwards so RemoveAt does not shift entries it has yet to visit, and
        /// destroys objects whose id is gone.
        /// </summary>
        private void syncCommodities(AquaponicsGrowbed.AquaponicsGrowbedTransient _newTransient)
        {
            var newCommodities = _newTransient.getCommodities();

            // Add commodity not existed
            for (int i = 0; i < newCommodities.Count; i++)
            {
                var newCommodity = (ICommodityTransient) newCommodities[i];
                int newCommodityId = ((ITransient) newCommodity).getId();

                var existed = commodities.FirstOrDefault(_commodity => _commodity.getTransient().getId() == newCommodityId);

                // If deployCommodity finds no storage for the slot, nothing is added to
                // commodities, so the same commodity is tried again on each later sync.
                if (existed == null)
                {
                    deployCommodity(newCommodity);
                }
            }

            // Remove commodity does not exist
            for (int i = commodities.Count - 1; i >= 0; i--)
            {
                var commodity = commodities[i];
                int commodityId = commodity.getTransient().getId();

                var newCommodity = newCommodities.FirstOrDefault(_transient => _transient.getId() == commodityId);

                if (newCommodity == null)
                {
                    commodities.RemoveAt(i);
                    Destroy(commodity.gameObject);
                }
            }
        }

        public void setTransient(ITransient _transient)
        {
            var old = transient;
            transient = _transient;
            onUpdateTransient(old, transient);
        }

        /// <summary>
        /// Sums over all analytics entries as floats, so the division is not integer division. For
        /// example, 3 harvestable of 4 deployed gives 0.75, and with nothing deployed the result is
        /// 0 instead of a division by zero.
        /// </summary>
        public float getNormalizedSuccessRate()
        {
            var commodityAnalytics = ((AquaponicsGrowbed.AquaponicsGrowbedTransient) transient).getCommodityAnalytics();

            float totalHarvestable = 0;
            float totalDeployed = 0;

            foreach (ICommodityAnalyticsTransient commodityAnalytics2 in commodityAnalytics)
            {
                totalHarvestable += commodityAnalytics2.getCountHarvestable();
                totalDeployed += commodityAnalytics2.getCountDeployed();
            }

            if (totalDeployed == 0)
            {
                return 0;
            }

            return totalHarvestable / totalDeployed;
        }

        /// <summary>
        /// Returns a new list with the same entries, so callers can add to or remove from it
        /// without touching the transient's own list.
        /// </summary>
        public List<ICommodityAnalyticsTransient> getCommodityAnalyticsData()
        {
            var commodityAnalytics = ((AquaponicsGrowbed.AquaponicsGrowbedTransient) transient).getCommodityAnalytics();
            var result = new List<ICommodityAnalyticsTransient>();

            for (int i = 0; i < commodityAnalytics.Count; i++)
            {
                result.Add((ICommodityAnalyticsTransient) commodityAnalytics[i]);
            }

            return result;
        }

        #endregion

        #region growbed logic

        /// <summary>
        /// Server tick, run per commodity: health first, then growth only if the commodity is still
        /// not sick. One that turns sick in this tick skips growth. Analytics are counted only on
        /// the change from not ready to ready, so a commodity that stays ready is not counted again
        /// on later ticks.
        /// </summary>
        public void server_updateGrowthCommodities()
        {
            anyCommoditySick = false;
            harvestable = false;

            foreach (InteractableCommodity commodity in commodities)
            {
                // Both effects come from the growbed transient, so every commodity gets the same
                // values within one tick.
                float nutrient = getNutrientPercentageEffect();
                float specialCommodity = getSpecialCommodityPercentageEffect();

                commodity.server_updateHealth(nutrient);

                if (!commodity.isSick())
                {
                    var wasHarvestableBefore = commodity.isReadyToHarvest();

                    commodity.server_updateGrowth(nutrient, specialCommodity);
                    var isHarvestableAfter = commodity.isReadyToHarvest();
                    if (!wasHarvestableBefore && isHarvestableAfter)
                    {
                        server_addHarvestableAnalytics(commodity.getTransient().getPersistentId(), 1);
                    }

                    if (isHarvestableAfter)
                    {
                        harvestable = true;
                    }
                }
                else
                {
                    anyCommoditySick = true;
                }

                commodity.updateVisual();
            }
        }

        public bool isAnyCommoditySick()
        {
            return anyCommoditySick;
        }

        public List<InteractableCommodity> getSickCommodities()
        {
            List<InteractableCommodity> allSickCommodities = new List<InteractableCommodity>();

            foreach (InteractableCommodity commodity in commodities)
            {
                if (commodity.isSick())
                {
                    allSickCommodities.Add(commodity);
                }
            }

            return allSickCommodities;
        }

        public bool isHarvestable()
        {
            return harvestable;
        }

        /// <summary>
        /// With the defaults, the first ready commodity sets the persistent id and quality that the
        /// others must match. For example, ready A(id 5, Good), B(id 7, Good) and C(id 5, Good)
        /// give A and C. When an id is passed in, its quality must match too, including None.
        /// </summary>
        public List<InteractableCommodity> getHarvestableSameTypeCommodities(
            int _initPersistentId = -1,
            ECommodityQualityState _initQualityState = ECommodityQualityState.None)
        {
            List<InteractableCommodity> allHarvestableSameTypeCommodities = new List<InteractableCommodity>();

            var qualityStateToCheck = _initQualityState;
            var persistentIdToCheck = _initPersistentId;

            foreach (var commodity in commodities)
            {
                var commodityData = commodity.getTransient();
                if (commodityData.isReadyToHarvest())
                {
                    var qualityState = commodityData.getQualityState();
                    var persistentId = commodityData.getPersistentId();

                    if (persistentIdToCheck == -1)
                    {
                        persistentIdToCheck = persistentId;
                        qualityStateToCheck = qualityState;
                        allHarvestableSameTypeCommodities.Add(commodity);
                        continue;
                    }

                    if (persistentIdToCheck == persistentId && qualityStateToCheck == qualityState)
                    {
                        allHarvestableSameTypeCommodities.Add(commodity);
                    }
                }
            }

            return allHarvestableSameTypeCommodities;
        }

        public bool isMovedOnce()
        {
            return ((AquaponicsGrowbed.AquaponicsGrowbedTransient) getTransient()).isMovedOnce();
        }

        public float getNutrientPercentageEffect()
        {
            return ((AquaponicsGrowbed.AquaponicsGrowbedTransient) getTransient()).getNutrientPercentageEffect();
        }

        public float getSpecialCommodityPercentageEffect()
        {
            return ((AquaponicsGrowbed.AquaponicsGrowbedTransient) getTransient()).getSpecialCommodityPercentageEffect();
        }

        #endregion

        #region networking

        /// <summary>
        /// Any client may call this, since authority is not required. Authority is always removed
        /// first, then given to the connection of the player the identity belongs to. A non-player
        /// identity becomes owner without authority. The sandbox item's owner follows in every
        /// case.
        /// </summary>
        [Command(requiresAuthority = false)]
        public void cmd_setOwner(NetworkIdentity _networkIdentity)
        {
            owner = _networkIdentity;

            if (owner == null)
            {
                netIdentity.RemoveClientAuthority();
            }
            else
            {
                netIdentity.RemoveClientAuthority();
                if (_networkIdentity.TryGetComponent(out IOnlinePlayer onlinePlayer))
                {
                    netIdentity.AssignClientAuthority(((IQuantumNetworkBehaviour) onlinePlayer).getNetIdentity().connectionToClient);
                }
            }

            sandboxSetOwner(owner);
        }

        private void sandboxSetOwner(NetworkIdentity owner)
        {
            sandboxItem.server_setOwner(owner);
        }

        public NetworkIdentity getOwner()
        {
            return owner;
        }

        public bool isOwnerExist()
        {
            return owner != null;
        }

        /// <summary>
        /// Adds the count to every analytics entry whose persistent id matches, not only the first
        /// one.
        /// </summary>
        private void server_addHarvestableAnalytics(int _commodityPersistentId, int _countAdd)
        {
            foreach (ICommodityAnalyticsTransient commodityAnalytics in ((AquaponicsGrowbed.AquaponicsGrowbedTransient) transient).getCommodityAnalytics())
            {
                if (((ITransient) commodityAnalytics).getPersistentId() == _commodityPersistentId)
                {
                    commodityAnalytics.addHarvestable(_countAdd);
                }
            }
        }

        #endregion

        #region commodity

        // Deploy and store to growbed storage
        private void deployCommodity(ICommodityTransient _newTransient)
        {
            int slotId = _newTransient.getSlotId();
            var storage = getStorageInSlot(slotId);

            if (storage != null)
            {
                var commodityGameObject = Instantiate(interactableCommodityPrefab, storage.getTransform());
                var commodity = commodityGameObject.GetComponent<InteractableCommodity>();

                commodity.setInteractableCommodityListener(this);
                commodity.setTransient(_newTransient);
                commodity.setDatabaseCommodity(databaseCommodity);
                commodity.setFocusDistance(focusDistance);
                // The visual is refreshed once here, after the transient and the database have
                // been given to the commodity.
                commodity.updateVisual();

                commodities.Add(commodity);

                // Hands the new object to the storage item's own deploy logic, after it has been
                // added to the tracked list.
                storage.getStorageItem().deploy(commodityGameObject);
            }
        }

        public IInteractableGrowbedStorage getStorageInSlot(int _idSlot)
        {
            return storageObjects.FirstOrDefault(_storage => _storage.getIdSlot() == _idSlot);
        }

        /// <summary>
        /// Any commodity type other than Plant looks in fish storages. Occupancy only counts plant
        /// slot ids, so fish storages are never left out, and each one appears once per container.
        /// For example, a fish storage with 4 containers appears 4 times, and a plant storage whose
        /// slot 2 holds a plant is skipped.
        /// </summary>
        public List<IInteractableGrowbedStorage> getEmptyStorages(ECommodityType _commodityType)
        {
            List<int> slotIdsWithCommodity = getOccupiedSlotIds();
            var storageType = _commodityType == ECommodityType.Plant ? EGrowbedStorageType.Plant : EGrowbedStorageType.Fish;

            List<IInteractableGrowbedStorage> emptySlotStorages = new List<IInteractableGrowbedStorage>();

            for (int i = 0; i < storageObjects.Count; i++)
            {
                var storage = storageObjects[i];
                // Make sure storage type match with current commodity type
                if (storage.getStorageItem().getStorageType() == storageType)
                {
                    int slotId = storage.getIdSlot();

                    if (!slotIdsWithCommodity.Contains(slotId))
                    {
                        // Fish storage is added once per container it holds
                        if (storageType == EGrowbedStorageType.Fish)
                        {
                            var maxFish = storage.getStorageItem().getCountContainer();
                            for (int j = 0; j < maxFish; j++)
                            {
                                emptySlotStorages.Add(storage);
                            }
                        }
                        else
                        {
                            emptySlotStorages.Add(storage);
                        }
                    }
                }
            }

            return emptySlotStorages;
        }

        /// <summary>
        /// Returns the first fish storage wrapper in slot order, or null if the model has none.
        /// </summary>
        public IInteractableGrowbedStorage getFishStorage()
        {
            foreach (IInteractableGrowbedStorage storage in storageObjects)
            {
                if (storage.getStorageItem().getStorageType() == EGrowbedStorageType.Fish)
                {
                    return storage;
                }
            }

            return null;
        }

        #endregion

        #region exclusive growbed

        /// <summary>
        /// This value is only stored here; callers set it and read it back to track when this
        /// growbed was last updated.
        /// </summary>
        public float getLastUpdateTime()
        {
            return lastUpdateTime;
        }

        public void setLastUpdateTime(float _time)
        {
            lastUpdateTime = _time;
        }

        /// <summary>
        /// Collects slot ids of plant commodities only, skipping -1, which marks a commodity
        /// without a slot. getEmptyStorages uses this list to leave occupied plant slots out.
        /// </summary>
        private List<int> getOccupiedSlotIds()
        {
            List<int> slotIds = new List<int>();

            foreach (ICommodityTransient commodityTransient in ((AquaponicsGrowbed.AquaponicsGrowbedTransient) getTransient()).getCommodities())
            {
                int slotId = commodityTransient.getSlotId();
                if (commodityTransient.getCommodityType() == ECommodityType.Plant && slotId != -1)
                {
                    slotIds.Add(slotId);
                }
            }

            return slotIds;
        }

        #endregion

        #region interactable growbed

        #region interactable object

        public void enableInteract()
        {
            setInteractable(true);
        }

        public void disableInteract()
        {
            setInteractable(false);
        }

        /// <summary>
        /// Reports true before the model has built its hold interaction. The Unity null check also
        /// treats a destroyed component as missing.
        /// </summary>
        public bool isInteractable()
        {
            if (!holdInteractableObject)
            {
                return true;
            }

            return holdInteractableObject.isActive();
        }

        public void enableInteractStorages()
        {
            foreach (IInteractableGrowbedStorage storage in storageObjects)
            {
                storage.enableInteract();
            }
        }

        public void disableInteractStorages()
        {
            foreach (IInteractableGrowbedStorage storage in storageObjects)
            {
                storage.disableInteract();
            }
        }

        public void enableInteractCommodities()
        {
            foreach (InteractableCommodity commodity in commodities)
            {
                commodity.enableInteract();
            }
        }

        public void disableInteractCommodities()
        {
            foreach (InteractableCommodity commodity in commodities)
            {
                commodity.disableInteract();
            }
        }

        /// <summary>
        /// Both parts are null-checked, so this can be called before a model is loaded. A disabled
        /// collider is also left out of physics queries such as raycasts.
        /// </summary>
        private void setInteractable(bool _interactable)
        {
            if (growbedCollider != null)
            {
                growbedCollider.enabled = _interactable;
            }

            if (holdInteractableObject != null)
            {
                holdInteractableObject.setActive(_interactable);
            }
        }

        private void setOutline(bool _value)
        {
            if (outline == null)
            {
                return;
            }

            outline.enabled = _value;
        }

        #endregion

        #region focus and click interface

        public void onFocus(float _distance)
        {
            setOutline(true);
            interactableGrowbedListener.onFocusGrowbed(this, _distance);
        }

        public void onLostFocus()
        {
            setOutline(false);
            interactableGrowbedListener.onLostFocusGrowbed(this);
        }

        public void onClick(EInteractionType _interactionType)
        {
            interactableGrowbedListener?.onClickGrowbed(this, _interactionType);
        }

        /// <summary>
        /// Placement message for a preview that only knows whether its position is valid.
        /// </summary>
        public string getFocusedMessage(bool _validPlacement)
        {
            if (!_validPlacement)
            {
                return OverlayInfoCreator.getInfoGrowbedTooFarOrCollide();
            }

            return OverlayInfoCreator.getClickToDeployGrowbed();
        }

        /// <summary>
        /// A valid placement wins. Otherwise a collision is reported before distance, so a spot
        /// that is both too far and colliding shows the collide message. The cancel hint always
        /// follows after a blank line.
        /// </summary>
        public string getFocusedMessage(bool _isValidPlacement, bool _isDistanceValid, bool _isCollideWithOther)
        {
            string message;
            if (_isValidPlacement)
            {
                message = OverlayInfoCreator.getClickToDeployObject("growbed");
            }
            else if (_isCollideWithOther)
            {
                message = OverlayInfoCreator.getInfoObjectCollide("growbed");
            }
            else
            {
                message = OverlayInfoCreator.getInfoObjectTooFar("growbed");
            }

            return message + "\n\n" + OverlayInfoCreator.getRightClickToCancel();
        }

        public string getFocusedMessage()
        {
            return OverlayInfoCreator.getHoldToMoveGrowbed();
        }

        #endregion

        /// <summary>
        /// Storage wrappers call this through their listener; it adds this growbed to the call
        /// before forwarding.
        /// </summary>
        public void onClickStorage(IInteractableGrowbedStorage _storageObject)
        {
            interactableGrowbedListener?.onClickStorage(this, _storageObject);
        }

        public void setGrowbedListener(IInteractableGrowbedListener _interactableGrowbedListener)
        {
            interactableGrowbedListener = _interactableGrowbedListener;
        }

        /// <summary>
        /// Commodity events come in through IInteractableCommodityListener and are forwarded with
        /// this growbed added, so one listener can tell which growbed they belong to.
        /// </summary>
        public void onClickCommodity(InteractableCommodity _interactableCommodity)
        {
            interactableGrowbedListener.onClickCommodity(this, _interactableCommodity);
        }

        public void onStartHoldCommodity(InteractableCommodity _interactableCommodity)
        {
            interactableGrowbedListener.onStartHoldCommodity(this, _interactableCommodity);
        }

        public void onCancelHoldCommodity(InteractableCommodity _interactableCommodity)
        {
            interactableGrowbedListener.onCancelHoldCommodity(this, _interactableCommodity);
        }

        public void onPerformHoldCommodity(InteractableCommodity _interactableCommodity)
        {
            interactableGrowbedListener.onPerformHoldCommodity(this, _interactableCommodity);
        }

        public void onUpdateHoldCommodity(InteractableCommodity _interactableCommodity, float _normalizedPercentage)
        {
            interactableGrowbedListener.onUpdateHoldCommodity(this, _interactableCommodity, _normalizedPercentage);
        }

        /// <summary>
        /// Hold events from the growbed's own hold interaction, forwarded as growbed hold events.
        /// </summary>
        public void onStartHold(EInteractionType _interactionType)
        {
            interactableGrowbedListener.onStartHoldGrowbed(this, _interactionType);
        }

        public void onCancelHold(EInteractionType _interactionType)
        {
            interactableGrowbedListener.onCancelHoldGrowbed(this, _interactionType);
        }

        public void onPerformHold(EInteractionType _interactionType)
        {
            interactableGrowbedListener.onPerformHoldGrowbed(this, _interactionType);
        }

        public void onUpdateHold(EInteractionType _interactionType, float _normalizedPercentage)
        {
            interactableGrowbedListener.onUpdateHoldGrowbed(this, _interactionType, _normalizedPercentage);
        }

        #endregion
    }
}
