/*
 * A networked rack in the scene that carries the rack's synchronized runtime state and relays
 * player interaction to listeners it is given. onAwake seeds a local transient and wires child
 * price tags, sell storage, the hold-interactable component and the persistent reference.
 * OnStartServer subscribes to sandbox pick-up and drop events, and OnStartClient attaches a
 * transient listener found on the same GameObject. State flows from setTransient on the server
 * through a ClientRpc to each client, which stores it and forwards it to that listener. Focus,
 * click, hold and price-tag events are passed on with this rack as sender, and each is skipped
 * when its listener is unset.
 */
using System.Collections.Generic;
using Aquaponics.Commodity;
using Aquaponics.FirstPersonSandbox;
using Aquaponics.FocusItemInteraction;
using Aquaponics.InteractableSystem;
using Aquaponics.PriceTag;
using Aquaponics.Rack.Data;
using Aquaponics.StorageSell;
using Mirror;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.FSandbox;
using UnityEngine;

namespace Aquaponics.Rack
{
    public class RackObject : QuantumNetworkBehaviour, IRackObject, IHoldInteractableObjectListener, IPriceTagObjectClicked, ICloneObjectMessage
    {
        /// <summary>
        /// Held as the interface and cast on read; getTransient throws InvalidCastException if
        /// anything other than a RackTransient is stored.
        /// </summary>
        private ITransient transient;

        [SerializeField] private Transform rackPoint;

        [SerializeField] private GameObject specialEffectObject;

        [SerializeField] private BoundReference boundReference;

        [SerializeField] private HoldInteractableObject interactableObject;

        [SerializeField] private RackPersistentReference persistentReference;

        /// <summary>
        /// The listener fields are filled by the setters below and may stay null; every forwarding
        /// method checks before calling.
        /// </summary>
        private IRackObjectClickedListener listenerRackObjectClicked;

        private IRackObjectHoldListener rackObjectHoldListener;

        private IRackObjectFocusMessage rackObjectFocusMessage;

        private IRackPriceTagClickedListener listenerRackPriceTagClicked;

        private ISellStorage sellStorage;

        private ISandboxItem sandboxItem;
        
        /// <summary>
        /// Collected once in onAwake. setPriceTagView and setClickablePriceTag loop over this list,
        /// so a tag must already be present at that point to be updated.
        /// </summary>
        private List<IPriceTagObject> priceTagObjects;

        private IListenerRackTransientChanged listenerRackTransientChanged;

        private IRackPickedUpChangedListener rackPickedUpChangedListener;

        /// <summary>
        /// Returns null when transient is null; getId and getCustomerId turn that into their
        /// default values.
        /// </summary>
        public RackTransient getTransient()
        {
            return (RackTransient)transient;
        }

        /// <summary>
        /// Mirror's [Server] attribute keeps this from running on a client that is not also the
        /// server. On the server the new state is broadcast by ClientRpc, which on a host also runs
        /// locally, so the host's listener is notified through rpcTransientChanged.
        /// </summary>
        [Server]
        public void setTransient(RackTransient _transient)
        {
            transient = _transient;
            if (isServer)
            {
                rpcTransientChanged(transient);
            }
            else
            {
                synchronizeCommodities(_transient);
            }
        }

        private void onTransientChanged(ITransient _oldData, ITransient _newData)
        {
        }

        /// <summary>
        /// Runs on every client, including the host. It replaces the local transient before
        /// notifying the listener, so the listener and getTransient see the same data.
        /// </summary>
        [ClientRpc]
        private void rpcTransientChanged(ITransient _newData)
        {
            transient = _newData;
            synchronizeCommodities(_newData);
        }

        /// <summary>
        /// Does nothing until a listener is set, for example by OnStartClient.
        /// </summary>
        private void synchronizeCommodities(ITransient _newData)
        {
            if (listenerRackTransientChanged != null)
            {
                listenerRackTransientChanged.onRackTransientChanged((RackTransient)_newData, this);
            }
        }

        public int getId()
        {
            // A missing transient gives id 0.
            return getTransient()?.getId() ?? 0;
        }

        public int getCustomerId()
        {
            // -1 is the no-customer value that hasCustomer relies on; a missing transient also
            // reads as having no customer.
            return getTransient()?.getCustomerId() ?? -1;
        }

        public bool hasCustomer()
        {
            return getCustomerId() != -1;
        }

        /// <summary>
        /// The transient is assigned before base.onAwake runs, so getTransient already returns it
        /// during base initialisation and before any server state arrives. The special effect
        /// starts hidden until setSpecialMark turns it on.
        /// </summary>
        protected override void onAwake()
        {
            transient = Transient<RackTransient>.make(null, false);
            base.onAwake();

            if (specialEffectObject != null)
            {
                specialEffectObject.SetActive(false);
            }

            initPriceTagObjects();
            initSellStorage();
            initInteractableObject();
            tryInitPersistentReference();
        }

        /// <summary>
        /// The sandbox subscriptions, including the client-side pick-up flag event, are made only
        /// here, so they exist only on instances where OnStartServer runs.
        /// </summary>
        public override void OnStartServer()
        {
            base.OnStartServer();

            sandboxItem = GetComponent<ISandboxItem>();
            if (sandboxItem != null)
            {
                sandboxItem.Server_OnPickedUp += onSandboxItemPickedUp;
                sandboxItem.Server_OnDropped += onSandboxItemDropped;
                sandboxItem.Client_OnPickedUpChanged += onSandboxItemPickedUpChanged;
            }
        }

        public void setRackPickedUpChangedSetListener(IRackPickedUpChangedListener _listener)
        {
            rackPickedUpChangedListener = _listener;
        }

        private void onSandboxItemPickedUp(ISandboxItem _sandboxItem, Vector3 _position, Quaternion _rotation)
        {
            if (rackPickedUpChangedListener != null)
            {
                rackPickedUpChangedListener.onRackPickedUp(this, _position, _rotation);
            }
        }

        private void onSandboxItemDropped(ISandboxItem _sandboxItem, Vector3 _position, Quaternion _rotation)
        {
            if (rackPickedUpChangedListener != null)
            {
                rackPickedUpChangedListener.onRackDropped(this, _position, _rotation);
            }
        }
        
        
        private void onSandboxItemPickedUpChanged(bool _oldValue, bool _newValue)
        {
            if (rackPickedUpChangedListener != null)
            {
                rackPickedUpChangedListener.onRackPickedUpChanged(this, _oldValue, _newValue);
            }
        }
        

        /// <summary>
        /// Only a listener on this same GameObject is picked up automatically. When one is found,
        /// it overwrites any listener set earlier through setListenerTransientChanged. The current
        /// transient is then pushed at once, so the listener reflects state that has already been
        /// received.
        /// </summary>
        public override void OnStartClient()
        {
            base.OnStartClient();

            IListenerRackTransientChanged listenerRackTransientChanged = GetComponent<IListenerRackTransientChanged>();
            if (listenerRackTransientChanged != null)
            {
                setListenerTransientChanged(listenerRackTransientChanged);
            }

            synchronizeCommodities(getTransient());
        }

        /// <summary>
        /// Re-sends the current state each time the object is enabled; before a listener is set,
        /// this does nothing.
        /// </summary>
        private void OnEnable()
        {
            synchronizeCommodities(getTransient());
        }

        public void showBoundReferenceRenderer()
        {
            // Unity's bool conversion also treats a destroyed component as missing.
            if (boundReference)
            {
                boundReference.showRenderer();
            }
        }

        public void hideBoundReferenceRenderer()
        {
            if (boundReference)
            {
                boundReference.hideRenderer();
            }
        }

        /// <summary>
        /// Dereferences both interactableObject and the transient without checks, so both must
        /// exist when this is called.
        /// </summary>
        private void handleAlwaysShowOutline()
        {
            interactableObject.setForceShowOutline(isAlwaysShowOutline());
        }
        
        private bool isAlwaysShowOutline()
        {
            RackTransient rackTransient = getTransient();
            return rackTransient.isAlwaysShowOutline();
        }
        

        private void initPriceTagObjects()
        {
            // GetComponentsInChildren searches this GameObject too and, by default, only active
            // children, so tags under inactive children are not registered.
            priceTagObjects = new List<IPriceTagObject>(GetComponentsInChildren<IPriceTagObject>());
            foreach (IPriceTagObject priceTagObject in priceTagObjects)
            {
                priceTagObject.setPriceTagObjectClickedListener(this);
            }
        }

        /// <summary>
        /// Every registered tag shows the same title, price and special flag.
        /// </summary>
        public void setPriceTagView(string _title, int _price, bool _isSpecial)
        {
            foreach (IPriceTagObject priceTagObject in priceTagObjects)
            {
                priceTagObject.setPriceTag(_title, _price, _isSpecial);
            }
        }

        public void setClickablePriceTag(bool _value)
        {
            foreach (IPriceTagObject priceTagObject in priceTagObjects)
            {
                priceTagObject.setEnableCollider(_value);
            }
        }

        /// <summary>
        /// Lazy lookup that is kept after the first success. getSellStorage retries it, so a
        /// storage that appears later can still be found.
        /// </summary>
        private void initSellStorage()
        {
            if (sellStorage == null)
            {
                sellStorage = GetComponentInChildren<ISellStorage>();
            }
        }

        public void setListenerTransientChanged(IListenerRackTransientChanged _listenerRackTransientChanged)
        {
            listenerRackTransientChanged = _listenerRackTransientChanged;
        }

        public void setRackObjectClickedListener(IRackObjectClickedListener _listener)
        {
            listenerRackObjectClicked = _listener;
        }

        public void setRackObjectHoldListener(IRackObjectHoldListener _listener)
        {
            rackObjectHoldListener = _listener;
        }

        public void setRackObjectFocusMessage(IRackObjectFocusMessage _listener)
        {
            rackObjectFocusMessage = _listener;
        }

        public void setRackPriceTagClickedListener(IRackPriceTagClickedListener _listener)
        {
            listenerRackPriceTagClicked = _listener;
        }

        /// <summary>
        /// Treats a rack with no interactable component as interactable; otherwise it defers to
        /// that component's active state.
        /// </summary>
        public bool isInteractable()
        {
            return !interactableObject || interactableObject.isActive();
        }

        /// <summary>
        /// Passed to the interactable once, during onAwake; changing this field later does not
        /// reach the interactable through this class.
        /// </summary>
        [SerializeField] private float focusDistance = 4;

        /// <summary>
        /// Falls back to the first HoldInteractableObject in children when none is assigned. It
        /// then registers this rack for that component's callbacks and applies the focus distance
        /// and a 1.5 hold duration.
        /// </summary>
        private void initInteractableObject()
        {
            if (interactableObject == null)
            {
                interactableObject = GetComponentInChildren<HoldInteractableObject>();
            }

            if (interactableObject != null)
            {
                interactableObject.setInteractableObjectListener(this);
                interactableObject.setFocusDistance(focusDistance);
                interactableObject.setHoldDuration(1.5f);
            }
        }

        /// <summary>
        /// Looks only on this GameObject, not its children; once a reference is held, later calls
        /// stop searching.
        /// </summary>
        private void tryInitPersistentReference()
        {
            if (!persistentReference)
            {
                persistentReference = GetComponent<RackPersistentReference>();
            }
        }

        /// <summary>
        /// Returns null when no RackPersistentReference exists; the lookup is retried on every call
        /// until one is found.
        /// </summary>
        public RackPersistent getPersistent()
        {
            tryInitPersistentReference();
            if (!persistentReference)
            {
                return null;
            }

            return persistentReference.persistent;
        }

        public Transform getRackPoint()
        {
            return rackPoint;
        }

        public void onFocus(float _distance)
        {
            if (rackObjectHoldListener != null)
            {
                rackObjectHoldListener.onFocusRackObject(this, _distance);
            }
        }

        public void onLostFocus()
        {
            if (rackObjectHoldListener != null)
            {
                rackObjectHoldListener.onLostFocusRackObject(this);
            }
        }

        /// <summary>
        /// Logs the click, then forwards it; with no listener set, the click is dropped.
        /// </summary>
        public void onClick(EInteractionType _interactionType)
        {
            Debug.Log("Rak Clicked");
            listenerRackObjectClicked?.onRackObjectClicked(this, _interactionType);
        }

        /// <summary>
        /// Returns null when no focus-message provider is set.
        /// </summary>
        public string getFocusedMessage()
        {
            return rackObjectFocusMessage?.getRackObjectFocusMessage(this);
        }

        public ISellStorage getSellStorage()
        {
            initSellStorage();
            return sellStorage;
        }

        public void setInteractableRack(bool _value)
        {
            if (interactableObject != null)
            {
                interactableObject.setActive(_value);
            }
        }

        public void onPriceTagObjectClicked(IPriceTagObject _priceTagObject)
        {
            listenerRackPriceTagClicked?.onRackPriceTagClicked(this);
        }

        public void setSpecialMark(bool _value)
        {
            if (specialEffectObject != null)
            {
                specialEffectObject.SetActive(_value);
            }
        }

        public void onStartHold(EInteractionType _interactionType)
        {
            if (rackObjectHoldListener != null)
            {
                rackObjectHoldListener.onStartHoldRackObject(this, _interactionType);
            }
        }

        public void onCancelHold(EInteractionType _interactionType)
        {
            if (rackObjectHoldListener != null)
            {
                rackObjectHoldListener?.onCancelHoldRackObject(this, _interactionType);
            }
        }

        public void onPerformHold(EInteractionType _interactionType)
        {
            if (rackObjectHoldListener != null)
            {
                rackObjectHoldListener?.onPerformHoldRackObject(this, _interactionType);
            }
        }

        /// <summary>
        /// The progress value is forwarded as received, without clamping.
        /// </summary>
        public void onUpdateHold(EInteractionType _interactionType, float _normalizedPercentage)
        {
            if (rackObjectHoldListener != null)
            {
                rackObjectHoldListener?.onUpdateHoldRackObject(this, _interactionType, _normalizedPercentage);
            }
        }

        /// <summary>
        /// Two-way placement hint: any invalid placement gives the combined too-far-or-collide text
        /// for "shelf".
        /// </summary>
        public string getFocusedMessage(bool _validPlacement)
        {
            if (!_validPlacement)
            {
                return OverlayInfoCreator.getInfoObjectTooFarOrCollide("shelf");
            }

            return OverlayInfoCreator.getClickToDeployObject("shelf");
        }

        /// <summary>
        /// A valid placement takes precedence, then collision, then distance. For example, with the
        /// placement invalid and colliding true, the collide text is chosen. Every result gets a
        /// blank line and the right-click-to-cancel hint appended.
        /// </summary>
        public string getFocusedMessage(bool _isValidPlacement, bool _isDistanceValid, bool _isCollideWithOther)
        {
            string msg;
            if (_isValidPlacement)
            {
                msg = OverlayInfoCreator.getClickToDeployObject("shelf");
            }
            else if (_isCollideWithOther)
            {
                msg = OverlayInfoCreator.getInfoObjectCollide("shelf");
            }
            else
            {
                msg = OverlayInfoCreator.getInfoObjectTooFar("shelf");
            }

            return msg + "\n\n" + OverlayInfoCreator.getRightClickToCancel();
        }
    }
}
