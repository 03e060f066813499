/*
 * Networked box in the scene that holds a BoxTransient describing its contents. It exposes its
 * sell storages and ownership, relays interaction input, and shows a particle mark when it carries
 * a special-quality commodity. On the server, setTransient stores the data and pushes it to
 * clients through rpcTransientChanged. That RPC stores the data and runs synchronizeCommodities,
 * which notifies registered listeners and updates the mark. OnStartClient registers a sibling
 * listener component and runs the same sync once. Click, hold and focus-message events go to
 * static listeners shared by every box, so a new registration replaces the old one for all boxes.
 */
using System.Linq;
using Mirror;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;
using UnityEngine;
using System.Collections.Generic;
using Aquaponics.Box.Data;
using Aquaponics.Commodity;
using Aquaponics.FocusItemInteraction;
using Aquaponics.InteractableSystem;
using Aquaponics.Player;
using Aquaponics.StorageSell;

namespace Aquaponics.Box
{
    public class BoxObject : QuantumNetworkBehaviour, IBoxObject, IHoldInteractableObjectListener, IInteractableObjectListener
    {
        /// <summary>
        /// Synced from server to clients; written only through cmdSetOwner.
        /// </summary>
        [SyncVar]
        private NetworkIdentity owner;

        private ITransient transient;

        [SerializeField]
        private GameObject specialMarkParticle;
        
        /// <summary>
        /// Child sell storages, gathered lazily by initSellStorage and then cached; protected so
        /// BoxSeedObject can read it.
        /// </summary>
        protected ISellStorage[] sellStorages;

        private HoldInteractableObject interactableObject;

        /// <summary>
        /// Static, so one handler serves clicks on every box and a later setter call replaces the
        /// earlier handler.
        /// </summary>
        private static IBoxObjectClicked listenerIBoxObjectClicked;

        private static IBoxObjectHoldListener listenerIBoxObjectHold;
        
        private static IBoxObjectFocusMessage listenerIBoxObjectFocusMessage;
        
        /// <summary>
        /// Created on the first add or remove and null until then, which synchronizeCommodities
        /// treats as having no listeners.
        /// </summary>
        private List<IListenerBoxTransientChanged> listenerTransients;

        /// <summary>
        /// Local flag only; it is not part of the synced state.
        /// </summary>
        private bool moving;

        /// <summary>
        /// Direct cast: null when no transient is set, and it throws if a different ITransient type
        /// was stored.
        /// </summary>
        public BoxTransient getTransient()
        {
            return (BoxTransient) transient;
        }
        
        [Server]
        public void setTransient(BoxTransient _transient)
        {
            // Logs a warning and returns when the server is not running, so a call on a pure
            // client changes nothing.
            if (!NetworkServer.active)
            {
                Debug.LogWarning("[Server] function 'System.Void Aquaponics.Box.BoxObject::setTransient(Aquaponics.Box.Data.BoxTransient)' called when server was not active");
                return;
            }
        
            transient = _transient;
            // On the server the RPC is sent and the method returns here, so listener notification
            // and the special mark come from rpcTransientChanged on each client.
            if (isServer)
            {
                rpcTransientChanged(_transient);
                return;
            }
            synchronizeCommodities(_transient);
        }

        private void onTransientChanged(ITransient _oldData, ITransient _newData)
        {

        }

        public int getId()
        {
            BoxTransient boxTransient = getTransient();
            // 0 is returned for a box whose transient has not arrived yet.
            if (boxTransient == null)
            {
                return 0;
            }

            return boxTransient.getId();
        }

        public List<ITransient> getCommodities()
        {
            return getTransient().getSubItems();
        }

        public static void setBoxObjectClickedListener(IBoxObjectClicked _listener)
        {
            listenerIBoxObjectClicked = _listener;
        }
        
        public static void setBoxObjectHoldListener(IBoxObjectHoldListener _listener)
        {
            listenerIBoxObjectHold = _listener;
        }
        
        public static void setBoxObjectFocusMessageListener(IBoxObjectFocusMessage _listener)
        {
            listenerIBoxObjectFocusMessage = _listener;
        }

        /// <summary>
        /// Duplicate registrations are ignored, so each listener is notified once per change.
        /// </summary>
        public void addListenerBoxTransientChanged(IListenerBoxTransientChanged _listener)
        {
            if (listenerTransients == null)
            {
                listenerTransients = new List<IListenerBoxTransientChanged>();
            }

            if (!listenerTransients.Contains(_listener))
            {
                listenerTransients.Add(_listener);
            }
        }
        
        public void removeListenerBoxTransientChanged(IListenerBoxTransientChanged _listener)
        {
            if (listenerTransients == null)
            {
                listenerTransients = new List<IListenerBoxTransientChanged>();
            }

            if (listenerTransients.Contains(_listener))
            {
                listenerTransients.Remove(_listener);
            }
        }

        [ClientRpc]
        private void rpcTransientChanged(ITransient _newData)
        {
            // Stores the server's data before notifying, so listeners that read getTransient
            // inside their callback see the new value.
            transient = _newData;
            synchronizeCommodities(_newData); 
        }

        private void synchronizeCommodities(ITransient _newData)
        {
            if (listenerTransients == null)
            {
                return;
            }
            
            // Listeners run before the special mark is updated, and null entries are skipped.
            foreach (IListenerBoxTransientChanged listener in listenerTransients)
            {
                if (listener != null)
                {
                    listener.onBoxTransientChanged((BoxTransient)_newData, this);
                }
            }

            // Null data, as in OnStartClient before any transient arrived, still reaches listeners
            // as null but leaves the mark unchanged.
            BoxTransient boxTransient = (BoxTransient)_newData;
            if (boxTransient != null)
            {
                setSpecialMark(boxTransient.isCarryingSpecial());
            }
        }

        protected override void onAwake()
        {
            base.onAwake();

            // The mark starts hidden until synchronized data says the box carries a special
            // commodity.
            if (specialMarkParticle != null)
            {
                specialMarkParticle.SetActive(false);
            }

            syncDirection = SyncDirection.ServerToClient;
            initSellStorage();
        }

        public override void OnStartClient()
        {
            base.OnStartClient();

            // Only a listener on the same game object is registered automatically; any other must
            // call addListenerBoxTransientChanged.
            IListenerBoxTransientChanged listenerBoxTransientChanged = GetComponent<IListenerBoxTransientChanged>();
            if (listenerBoxTransientChanged != null)
            {
                addListenerBoxTransientChanged(listenerBoxTransientChanged);
            }
            
            // Pushes the current data to listeners at start; if none has arrived yet, they receive
            // null.
            synchronizeCommodities(getTransient());
        }

        public override void OnStopClient()
        {
            IListenerBoxTransientChanged listenerBoxTransientChanged = GetComponent<IListenerBoxTransientChanged>();
            if (listenerBoxTransientChanged != null)
            {
                removeListenerBoxTransientChanged(listenerBoxTransientChanged);
            }

            base.OnStopClient();
        }

        protected override void onStart()
        {
            base.onStart();
            // Interaction wiring comes first, then the subclass hook that creates content.
            initInteractableObject();
            initDeployCommodity();
        }

        /// <summary>
        /// Any client may call this because authority is not required; it runs on the server, and
        /// the SyncVar carries the new owner to all clients.
        /// </summary>
        [Command(requiresAuthority = false)]
        public void cmdSetOwner(NetworkIdentity _networkIdentity)
        {
            owner = _networkIdentity;
            if (owner == null)
            {
                netIdentity.RemoveClientAuthority();
                return;
            }

            // Existing authority is cleared before reassignment, because Mirror refuses to assign
            // authority while another connection holds it.
            netIdentity.RemoveClientAuthority();
            // Only an identity with an OnlinePlayer component gets authority; any other is still
            // recorded as owner but holds no authority.
            if (_networkIdentity.TryGetComponent(out OnlinePlayer _onlinePlayer))
            {
                netIdentity.AssignClientAuthority(_onlinePlayer.connectionToClient); 
            }
        }

        public NetworkIdentity getOwner()
        {
            return owner;
        }

        public bool isOwnerExist()
        {
            return owner != null;
        }

        private void initSellStorage()
        {
            if (sellStorages == null)
            {
                sellStorages = GetComponentsInChildren<ISellStorage>();
            }
        }

        private void initInteractableObject()
        {
            if (interactableObject == null)
            {
                interactableObject = GetComponentInChildren<HoldInteractableObject>();
            }

            if (interactableObject != null)
            {
                interactableObject.setInteractableObjectListener(this);
                // Sets a focus distance of 4 on this box's interactable.
                interactableObject.setFocusDistance(4f);
            }
        }

        public ISellStorage[] getSellStorages()
        {
            initSellStorage();
            return sellStorages;
        }

        public ISellStorage getSellStorageByType(EStorageSellType _storageType)
        {
            // First storage whose type matches, or null when none does.
            return getSellStorages().FirstOrDefault(_storage => _storage.getStorageType() == _storageType);
        }

        public ISellStorage getSellStorageWithMostObject()
        {
            ISellStorage[] sellStorages = getSellStorages();

            if (sellStorages == null || sellStorages.Length == 0)
            {
                return null;
            }
            
            ISellStorage mostSellStorage = this.sellStorages[0];
            for (int i = 1; i < this.sellStorages.Length; i++)
            {
                // Keeps the first storage with strictly more objects, so ties go to the earlier
                // one; counts 3, 5, 5 pick the second storage.
                if (mostSellStorage.getStorageObjects().Count < this.sellStorages[i].getStorageObjects().Count)
                {
                    mostSellStorage = sellStorages[i];
                }
            }

            return mostSellStorage;
        }

        public void onFocus(float _distance)
        {
            
        }

        public void onLostFocus()
        {
            
        }

        public void onClick(EInteractionType _interactionType)
        {
            boxObjectClicked(_interactionType);
        }

        public string getFocusedMessage()
        {
            if (listenerIBoxObjectFocusMessage != null)
            {
                return listenerIBoxObjectFocusMessage.getFocusMessage(this);
            }

            // With no shared focus-message listener set, the default take-box text built from this
            // box's data is shown.
            return OverlayInfoCreator.getClickToTakeBox(getTransient());
        }

        private void boxObjectClicked(EInteractionType _interactionType)
        {
            if (listenerIBoxObjectClicked != null)
            {
                listenerIBoxObjectClicked.onBoxObjectClicked(this, _interactionType);
            }
        }

        public void setColliderEnabled(bool _value)
        {
            // GetComponentsInChildren skips inactive objects by default, so colliders on inactive
            // children are left as they are.
            Collider[] colliders = GetComponentsInChildren<Collider>();
            foreach (Collider collider in colliders)
            {
                collider.enabled = _value;
            }
        }

        /// <summary>
        /// Empty in the base box; BoxSeedObject overrides it to fill a storage with display models.
        /// </summary>
        public virtual void initDeployCommodity()
        {
            
        }

        public bool isMoving()
        {
            return moving;
        }

        public void setMoving(bool _moving)
        {
            moving = _moving;
        }

        public void setSpecialMark(bool _value)
        {
            if (specialMarkParticle != null)
            {
                specialMarkParticle.SetActive(_value);
            }
        }
        
        public EBoxType getBoxType()
        {
            return getTransient().getBoxType();
        }

        public int getCommodityCount()
        {
            return getTransient().getSubItems().Count;
        }

        /// <summary>
        /// Maximum of the chosen storage minus every sub-item in the box; a maximum of 6 with 4
        /// commodities leaves 2.
        /// </summary>
        public int getRemainingCapacity(ECommodityType _commodityType)
        {
            return getMaxStorageCount(_commodityType) - getCommodityCount();
        }
        
        public int getMaxStorageCount(ECommodityType _commodityType)
        {
            // Plant maps to the plant storage, and every other type maps to the fish storage.
            EStorageSellType sellStorageType = _commodityType == ECommodityType.Plant ? EStorageSellType.Plant : EStorageSellType.Fish;
            // For the enum's default value, the storage holding the most objects is used instead;
            // neither lookup result is checked, so the box needs a storage for the mapped type.
            return _commodityType != default(ECommodityType) ? getSellStorageByType(sellStorageType).getMaxStorageCount() : getSellStorageWithMostObject().getMaxStorageCount();
        }
        
        public ECommodityType getCommodityType()
        {
            return getTransient().getCommodityType();
        }

        public string getKey()
        {
            return getTransient().getKey();
        }

        /// <summary>
        /// Hold events go to the single static hold listener and are dropped when none is set.
        /// </summary>
        public void onStartHold(EInteractionType _interactionType)
        {
            if (listenerIBoxObjectHold != null)
            {
                listenerIBoxObjectHold.onStartHoldBoxObject(this, _interactionType);
            }
        }

        public void onCancelHold(EInteractionType _interactionType)
        {
            if (listenerIBoxObjectHold != null)
            {
                listenerIBoxObjectHold?.onCancelHoldBoxObject(this, _interactionType);
            }
        }

        public void onPerformHold(EInteractionType _interactionType)
        {
            if (listenerIBoxObjectHold != null)
            {
                listenerIBoxObjectHold?.onPerformHoldBoxObject(this, _interactionType);
            }
        }

        public void onUpdateHold(EInteractionType _interactionType, float _normalizedPercentage)
        {
            if (listenerIBoxObjectHold != null)
            {
                listenerIBoxObjectHold?.onUpdateHoldBoxObject(this, _interactionType, _normalizedPercentage);
            }
        }
    }
}
