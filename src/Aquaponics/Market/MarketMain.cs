/*
 * Runs a shop's customer NPCs on the server as a state machine. Each NPC's ENpcState decides where
 * it is sent next, and arrival callbacks from the NPCs and queue callbacks from QueueManager move
 * it on. A new NPC goes to the bag rack and takes a bag. It then visits random shelves that are
 * stocked and unclaimed, and either joins the cashier queue if it bought anything or returns its
 * bag. Finally it walks to the remove point. Racks are claimed by writing the NPC's id as their
 * customer id and freed by writing -1, while the opened flag controls new arrivals and the
 * all-customers-gone check.
 */
using System.Collections;
using System.Collections.Generic;
using RENNOVIA;
using Mirror;
using Quantum.Core.Data.Transient;
using Aquaponics.Character;
using Aquaponics.Commodity;
using Aquaponics.Npc;
using Aquaponics.Queue;
using Quantum.Core.Objects;
using Aquaponics.Rack;
using UnityEngine;
using Quantum.Seed.Modules.Language;
using Quantum.UI.Confirmation;
using Aquaponics.ShoppingList;
using System.Linq;
using RENNOVIA.ObjectFacePlayer;
using RENNOVIA.UI.Notification;
using Aquaponics.PlayerGrowbed;
using Quantum.Utils;

namespace Aquaponics.Market
{
    public class MarketMain : QuantumNetworkBehaviour , IOnlineNpcReachDestination, IQueueListener, IListenerNpcSpawner
    {
        /// <summary>
        /// Raised with the rack each time RackManager reports a price change; this class only
        /// relays it.
        /// </summary>
        public event System.Action<IRackObject> OnRackPriceUpdated;
        /// <summary>
        /// Raised when isAllCustomersGoingHome holds at a check: either straight after
        /// sendAllCustomersToHome, or five seconds after an NPC is sent home while the market is
        /// closed.
        /// </summary>
        public event System.Action OnAllCustomersGoingHome;
        /// <summary>
        /// Raised when an NPC reaches the pickup point, just before it is sent to the remove point.
        /// </summary>
        public event System.Action<IOnlineNpc> OnCustomerCompleteTransaction; 
        
        [HideInInspector]
        public OnlineNpcManager onlineNpcManager
        {
            // Read through npcSpawner on every access, so it is only usable once npcSpawner is
            // assigned.
            get => npcSpawner.onlineNpcManager;
        }

        #region Settings
        
        /// <summary>
        /// Where a dequeued NPC walks to collect its purchases; the point's rotation is used as the
        /// NPC's facing on arrival.
        /// </summary>
        [SerializeField] private Transform pickupShoppingPoint;
        
        #endregion
        
        [Header("BagOnCashier")]
        [SerializeField] private GameObject toteBag;
        [SerializeField] private GameObject boxBag;

        [Header("RackSettings")] [SerializeField]
        private RackManager rackManager;
        
        [Header("QueueSettings")]
        [SerializeField] private QueueManager queueManager;
        
        [Header("NPCSettings")]
        [SerializeField] private NpcSpawner npcSpawner;
        [SerializeField] private FactoryShoppingList factoryShoppingList;

        [Header("Equipment")]
        [SerializeField] private EquipmentPersistent prefabLBagEquipment;
        [SerializeField] private EquipmentPersistent prefabRBagEquipment;
        [SerializeField] private EquipmentPersistent prefabBoxEquipment;
        [SerializeField] private EquipmentPersistent prefabMoneyEquipment;
        [SerializeField] private EquipmentPersistent prefabCreditCardEquipmennt;
        
        [Header("UI")]
        [SerializeField] private RENNOVIA.ProgressView.ProgressViewWithText holdProgressView;

        [Header("Mediator")]
        [SerializeField] private PaymentToCashierMediator paymentToCashierMediator;
        [SerializeField] private PlayerInteractableRackMediator playerInteractableRackMediator;
        [SerializeField] private BoxToRackMediator boxToRackMediator;
        [SerializeField] private EditPriceTagMediator editPriceTagMediator;
        [SerializeField] private PlayerGrowbedMediator playerGrowbedMediator;
        
        /// <summary>
        /// Sets up, in order: rack events, the queue and spawner listeners, and the mediator
        /// dependencies. Only then are racks enabled for interaction. Both counter props start
        /// hidden.
        /// </summary>
        public override void OnStartServer()
        {
            base.OnStartServer();
            onlineNpcManager.OnNpcLoaded += NpcManager_OnNpcLoaded;
            npcSpawner.setListenerNpcSpawner(this);
            queueManager.setQueueListener(this);
            rpc_setActiveToteBag(false);
            rpc_setActiveBoxBag(false);
            rackManager.OnRackPriceUpdated += RackManager_onRackPriceUpdated;
            rackManager.OnAllRackEmpty += RackManager_onAllRackEmpty;
            boxToRackMediator.setPlayerInteractableRackMediator(playerInteractableRackMediator);
            playerInteractableRackMediator.setRackManager(rackManager);
            playerInteractableRackMediator.setHoldProgressView(holdProgressView);
            playerInteractableRackMediator.setNotificationView(NotificationView.getInstance());
            playerInteractableRackMediator.setBoxToRackMediator(boxToRackMediator);
            playerInteractableRackMediator.setEditPriceTagMediator(editPriceTagMediator);
            playerInteractableRackMediator.setPlayerGrowbedMediator(playerGrowbedMediator);
            if (isServer)
            {
                // Racks are initialised only on the server, and interaction is enabled afterwards,
                // so players never interact with uninitialised racks.
                rackManager.initRack();
            }
            boxToRackMediator.enableInteractRacks();
        }

        public override void OnStopServer()
        {
            if (isServer)
            {
                // Stops NPC deployment before Mirror's own shutdown runs.
                npcSpawner.server_stopDeployNpc();
            }
            base.OnStopServer();
        }

        private void OnDestroy()
        {
            // Guards against an unassigned or already destroyed rackManager; the handlers were
            // added in OnStartServer.
            if (rackManager != null)
            {
                rackManager.OnRackPriceUpdated -= RackManager_onRackPriceUpdated;
                rackManager.OnAllRackEmpty -= RackManager_onAllRackEmpty;
            }
        }

        private void RackManager_onRackPriceUpdated(IRackObject _rackObject)
        {
            OnRackPriceUpdated?.Invoke(_rackObject);
        }

        private void RackManager_onAllRackEmpty()
        {
            showMessageToRestockStore();
        }

        private void showMessageToRestockStore()
        {
            // The two message literals are joined before translate() is called on the result, and
            // null is passed as the OK callback, so the dialog only informs.
            string _title = "Restock the Store".translate();
            string _message = ("All the sales shelves in the store are empty." +
                              "{ENTER}We need to restock the store and be more productive.").translate();
            string _okText = "OK".translate();
            GlobalConfirmationView.getInstance()
                .showConfirmationYesOnly(_title, _message, _okText, null);
        }

        public void server_startDeployNpc()
        {
            // Ignored on clients; the deployment itself is done by npcSpawner.
            if (!isServer) return;
            npcSpawner.server_startDeployNpc();
        }
        
        [ClientRpc]
        private void rpc_setActiveToteBag(bool _value)
        {
            toteBag.SetActive(_value);
        }
        
        [ClientRpc]
        private void rpc_setActiveBoxBag(bool _value)
        {
            boxBag.SetActive(_value);
        }

        /// <summary>
        /// requiresAuthority = false lets any client call this, and it runs on the server. It
        /// advances the cashier queue, then swaps the counter props so the box bag shows and the
        /// tote hides.
        /// </summary>
        [Command(requiresAuthority = false)]
        public void nextQueueCashier()
        {
            queueManager.nextQueue();
            rpc_setActiveBoxBag(true);
            rpc_setActiveToteBag(false);
        }

        private void NpcManager_OnNpcLoaded(OnlineNpc _npc)
        {
            // Restoration runs in a coroutine so it can wait until the end of the frame first.
            StartCoroutine(initLoadNpc(_npc));
        }

        /// <summary>
        /// Rebuilds an NPC's journey after it is loaded, based on its saved state. GoingToRak
        /// reuses the rack still holding the NPC's id or picks a new one. Queue states re-read the
        /// NPC's slot. WaitPayment teleports rather than walks, then either redoes the tote
        /// placement when the NPC has bought items, or just shows the tote and makes the NPC face
        /// players. Any other state is left untouched.
        /// </summary>
        private IEnumerator initLoadNpc(OnlineNpc _npc)
        {
            yield return new WaitForEndOfFrame();
            switch (_npc.getCurrentState())
            {
                case ENpcState.GoingToRakBag:
                    RackObject _bag = rackManager.getRackBag();
                    // moveIntoRak falls back to choosing a shelf when there is no bag rack.
                    moveIntoRak(_npc, _bag);
                    break;
                case ENpcState.GoingToRak:
                    RackObject _rackObject = rackManager.getRackObjectWithCustomer(_npc.getId());
                    if (_rackObject != null)
                    {
                        moveIntoRak(_npc, _rackObject);
                    }
                    else
                    {
                        moveNpcIntoRak(_npc);   
                    }
                    break;
                case ENpcState.GoingToCashier:
                    // With no queue slot the NPC is left standing where it loaded.
                    IQueueTransient _queueTransient = queueManager.getQueueTransient(_npc);
                    if (_queueTransient != null)
                    {
                        _npc.server_moveNpc(_queueTransient.getPosition(), this, _queueTransient.getRotation());
                    }
                    break;
                case ENpcState.QueueInCashier:
                    onQueueInCashier(_npc);
                    break;
                case ENpcState.WaitPayment:
                    IQueueTransient _queueTransient2 = queueManager.getQueueTransient(_npc);
                    if (_queueTransient2 != null)
                    {
                        _npc.server_teleportNpc(_queueTransient2.getPosition(), _queueTransient2.getRotation());
                    }
                    if (this.onlineNpcManager.server_getNpcBuyedItem(_npc.getId()).Count>0)
                    {
                        StartCoroutine(placeToteBagInCashier(_npc));   
                    }
                    else
                    {
                        rpc_setActiveToteBag(true);
                        installFacePlayer(_npc);
                    }
                    break;
                case ENpcState.GoingToPickupShoppingPoint:
                    // Drops the facing component that WaitPayment may have added, before the walk
                    // to pickup.
                    removeFacePlayer(_npc);
                    _npc.server_moveNpc(pickupShoppingPoint.transform.position, this, pickupShoppingPoint.transform.rotation);
                    break;
                case ENpcState.GoingToRemove:
                    Transform _npcRemovePoint = npcSpawner.getNpcRemovePoint();
                    _npc.server_moveNpc(_npcRemovePoint.position, this);
                    break;
                case ENpcState.GoingToReturnBag:
                    RackObject _npcBackBag = rackManager.getRackBag();
                    moveIntoRak(_npc, _npcBackBag);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Called by npcSpawner for each new NPC, after setListenerNpcSpawner registered this class
        /// in OnStartServer.
        /// </summary>
        public void onNpcSpawned(IOnlineNpc _onlineNpc)
        {
            StartCoroutine(initMoveNpc(_onlineNpc));
        }

        private IEnumerator initMoveNpc(IOnlineNpc _onlineNpc)
        {
            yield return new WaitForEndOfFrame();
            // While closed, including before the first openMarket since opened starts false, a new
            // NPC is sent straight home. If there is no bag rack, the NPC gets no destination.
            if (!opened)
            {
                moveNpcIntoRemovePoint(_onlineNpc);
                yield break;
            }
            RackObject _bag = rackManager.getRackBag();
            if (_bag != null)
            {
                server_setNpcState(_onlineNpc, ENpcState.GoingToRakBag);
                moveIntoRak(_onlineNpc, _bag);
            }
        }

        [Server]
        private void server_setNpcState(IOnlineNpc _onlineNpc, ENpcState _state)
        {
            onlineNpcManager.server_setNpcState(_onlineNpc.getId(), _state);
        }

        /// <summary>
        /// Walks the NPC to the rack's rack point, facing from that point toward the rack's own
        /// position. For example, a point at (0,0,0) and a rack at (0,0,2) give a rotation looking
        /// along +Z. A null rack means there is no specific target, so a new shelf is chosen
        /// instead.
        /// </summary>
        private void moveIntoRak(IOnlineNpc _onlineNpc, RackObject _rakObject)
        {
            if (_rakObject != null)
            {
                Vector3 _destination = _rakObject.getRackPoint().position;
                Quaternion _rotation =
                    Quaternion.LookRotation(_rakObject.transform.position - _destination);
                _onlineNpc.server_moveNpc(_destination, this, _rotation);
            }
            else
            {
                moveNpcIntoRak(_onlineNpc);
            }
        }

        /// <summary>
        /// Picks the NPC's next shelf. Once the visit limit is reached, or when no eligible shelf
        /// is left, the NPC heads for the cashier or to return its bag. Otherwise the rack is
        /// claimed with the NPC id before the state change and the move, so it drops out of the
        /// racks reported as having no customer.
        /// </summary>
        private void moveNpcIntoRak(IOnlineNpc _onlineNpc)
        {
            OnlineNpc _npc = _onlineNpc as OnlineNpc;
            if (_npc.isVisitRackMax())
            {
                moveNpcIntoCashierOrRemovePoint (_npc);
                return;
            }
            RackObject _rakObject = getTargetedRackForNpc(_onlineNpc);
            if (_rakObject != null)
            {
                rackManager.server_setCustomerId(_rakObject.getId(), _onlineNpc.getId());
                server_setNpcState(_onlineNpc, ENpcState.GoingToRak);
                moveIntoRak(_onlineNpc, _rakObject);
            }
            else
            {
                Debug.Log("Market tidak memiliki shelf yang ada commodity");
                moveNpcIntoCashierOrRemovePoint(_npc);
            }
        }
        private void moveNpcIntoCashierOrRemovePoint(OnlineNpc _onlineNpc)
        {
            // Only NPCs holding bought items queue; the others return the bag and leave.
            if (_onlineNpc.getBuyedShopItems().Count>0)
            {
                StartCoroutine(moveNpcIntoCashier(_onlineNpc));
            }
            else
            {
                moveNpcIntoGoingReturnBag(_onlineNpc);
            }
        }

        private void moveNpcIntoGoingReturnBag(IOnlineNpc _onlineNpc)
        {
            RackObject _bag = rackManager.getRackBag();
            if (_bag != null)
            {
                server_setNpcState(_onlineNpc, ENpcState.GoingToReturnBag);
                moveIntoRak(_onlineNpc, _bag);
            }
        }

        /// <summary>
        /// Polls every frame until the queue has room, then joins. The state becomes GoingToCashier
        /// only if JoinQueue accepted the NPC.
        /// </summary>
        private IEnumerator moveNpcIntoCashier(IOnlineNpc _onlineNpc)
        {
            yield return new WaitWhile(() =>
            {
                return queueManager.isQueueFull();
            });
            if (npcQueueIntoCashier(_onlineNpc))
            {
                server_setNpcState(_onlineNpc, ENpcState.GoingToCashier);
            }
        }

        /// <summary>
        /// Keeps stocked, unclaimed racks whose commodity id the NPC has not already bought, then
        /// picks one at random. Example: racks holding ids 5, 7 and 5, with 5 already bought, leave
        /// only the rack with 7; Range(0, 1) returns 0, so that rack is chosen. Returns null when
        /// nothing remains.
        /// </summary>
        private RackObject getTargetedRackForNpc(IOnlineNpc _onlineNpc)
        {
            List<RackObject> _rackWithCommoditiesAndNoCustomer =
                rackManager.getRackWithCommoditiesAndNoCustomer();
            OnlineNpc _onlineNpcDetail = _onlineNpc as OnlineNpc;
            List<int> _itemPersistentIdAlreadyBuyed = _onlineNpcDetail.getItemPersistentIdAlreadyBuyed();
            List<RackObject> _rackObjects = new List<RackObject>();
            foreach (RackObject _rack in _rackWithCommoditiesAndNoCustomer)
            {
                int _commodityIdInRack = _rack.getTransient().getCommodityId();
                if (!_itemPersistentIdAlreadyBuyed.Contains(_commodityIdInRack))
                {
                    _rackObjects.Add(_rack);
                }
            }

            if (_rackObjects.Count>0)
            {
                int _rnd = UnityEngine.Random.Range(0, _rackObjects.Count);
                return _rackObjects[_rnd];   
            }
            return null;
        }

        /// <summary>
        /// Sends the NPC home and frees any rack it still claims. With _notify set and the market
        /// closed, the all-gone check runs five seconds later. sendAllNpcsOutsideToHome passes
        /// false and runs a single check itself.
        /// </summary>
        private void moveNpcIntoRemovePoint(IOnlineNpc _onlineNpc, bool _notify = true)
        {
            server_setNpcState(_onlineNpc, ENpcState.GoingToRemove);
            Transform _removePoint = npcSpawner.getNpcRemovePoint();
            _onlineNpc.server_moveNpc(_removePoint.position, this);
            RackObject _rackObjectByCustomer = rackManager.getRackObjectWithCustomer(_onlineNpc.getId());
            if (_rackObjectByCustomer != null)
            {
                resetRackCustomerId(_rackObjectByCustomer);
            }

            if (_notify && !opened)
            {
                StartCoroutine(delayedCheckAllCustomersGoingHome());
            }
        }

        private IEnumerator delayedCheckAllCustomersGoingHome()
        {
            float _delay = 5.0f;
            yield return new WaitForSeconds(_delay);
            checkAllCustomersGoingHome();
        }

        private void checkAllCustomersGoingHome()
        {
            if (isAllCustomersGoingHome())
            {
                OnAllCustomersGoingHome?.Invoke();
            }
        }

        /// <summary>
        /// True only when the market is closed and every spawned NPC is in GoingToRemove. With no
        /// spawned NPCs both counts are 0, so it is then true whenever the market is closed.
        /// </summary>
        public bool isAllCustomersGoingHome()
        {
           List<OnlineNpc> _npcsGoingToRemove = onlineNpcManager
                .getNpcsWithState(ENpcState.GoingToRemove);
           return !opened && _npcsGoingToRemove.Count == onlineNpcManager.getSpawnedNpcs().Count;
        }

        public void server_removeAllNpcs()
        {
            if (!isServer)
            {
                return;
            }
            // Only the server removes NPCs; on clients the call returns early.
            onlineNpcManager.server_removeAllNpc();
        }

        private void moveNpcIntoPickupShoppingPoint(IOnlineNpc _onlineNpc)
        {
            server_setNpcState(_onlineNpc, ENpcState.GoingToPickupShoppingPoint);
            _onlineNpc.server_moveNpc(pickupShoppingPoint.transform.position, this, pickupShoppingPoint.transform.rotation);
        }

        /// <summary>
        /// Arrival callback from an NPC, routed by the state it was moving under. WaitPayment has
        /// no case, so an arrival in that state does nothing.
        /// </summary>
        public void OnOnlineNpcReachDestination(IOnlineNpc _onlineNpc)
        {
            switch (_onlineNpc.getCurrentState())
            {
                case ENpcState.GoingToRakBag:
                    onCompleteGoingToRakBag(_onlineNpc);
                    break;
                case ENpcState.GoingToRak:
                    onCompleteGoingToRak(_onlineNpc);
                    break;
                case ENpcState.GoingToCashier:
                    onCompleteGoingToCashier(_onlineNpc);
                    break;
                case ENpcState.QueueInCashier:
                    onQueueInCashier(_onlineNpc);
                    break;
                case ENpcState.GoingToPickupShoppingPoint:
                    onCompleteGoingToPickupShoppingPoint(_onlineNpc);
                    break;
                case ENpcState.GoingToRemove:
                    onCompleteGoingToRemove(_onlineNpc);
                    break;
                case ENpcState.GoingToReturnBag:
                    onCompleteGoingToReturnBag(_onlineNpc);
                    break;
            }
        }

        /// <summary>
        /// Only the NPC at the head of the queue switches to WaitPayment and gets the tote
        /// sequence. The state check stops a repeated arrival or a restore from starting a second
        /// placement coroutine while the NPC is already paying.
        /// </summary>
        private void onQueueInCashier(IOnlineNpc onlineNpc)
        {
            var _onlineNpc = onlineNpc as OnlineNpc;
            if (_onlineNpc == null)
            {
                return;
            }
            if (queueManager.isTheNextDequeueObject(_onlineNpc)&&_onlineNpc.getCurrentState() != ENpcState.WaitPayment)
            {
                onlineNpcManager.server_setNpcState(_onlineNpc.getId(), ENpcState.WaitPayment);
                StartCoroutine(placeToteBagInCashier(_onlineNpc));
            }
        }

        /// <summary>
        /// Payment sequence. The (int) cast of Range(0, 2) yields 0 or 1, so money and card are
        /// equally likely. Equipment is removed; after 1.25 s the tote shows and the goods go to
        /// the cashier; 0.25 s later the NPC holds the money or card.
        /// </summary>
        private IEnumerator placeToteBagInCashier(OnlineNpc _npc)
        {
            bool _isPayByMoney = (int)UnityEngine.Random.Range(0, 2) == 0;
            EquipmentPersistent _equipment =
                _isPayByMoney ? prefabMoneyEquipment : prefabCreditCardEquipmennt;
            onlineNpcManager.server_removeNpcEquipment(_npc.getId());
            yield return new WaitForSeconds(1.25f);
            rpc_setActiveToteBag(true);
            paymentToCashierMediator.transferCommoditiesIntoCashier(_npc);
            yield return new WaitForSeconds(0.25f);
            playNpcPayAnimation(_npc, _equipment);
        }

        private void playNpcPayAnimation(OnlineNpc _npc, EquipmentPersistent _equipment)
        {
            // The NPC turns toward players only when there is no cashier NPC; removeFacePlayer
            // drops this component when the NPC leaves.
            if (!paymentToCashierMediator.isHaveCashierNPC())
            {
                installFacePlayer(_npc);
            }
            onlineNpcManager.server_setNpcEquipment(_npc.getId(), _equipment.getId());
        }

        private void installFacePlayer(OnlineNpc _npc)
        {
            _npc.gameObject.AddComponent<ObjectFaceClosestPlayers>();
        }

        private void removeFacePlayer(OnlineNpc _npc)
        {
            ObjectFaceClosestPlayers _objectFaceClosestPlayers = _npc.gameObject.GetComponent<ObjectFaceClosestPlayers>();
            if (_objectFaceClosestPlayers != null)
            {
                Destroy(_objectFaceClosestPlayers);
            }
        }

        private void onCompleteGoingToPickupShoppingPoint(IOnlineNpc _onlineNpc)
        {
            // The box is handed over only to a concrete OnlineNpc, but the event and the walk home
            // happen for any NPC.
            OnlineNpc _npc = _onlineNpc as OnlineNpc;
            if (_npc != null)
            {
                onlineNpcManager.server_setNpcEquipment(_npc.getId(), prefabBoxEquipment.getId());
                rpc_setActiveBoxBag(false);
            }
            OnCustomerCompleteTransaction?.Invoke(_onlineNpc);
            moveNpcIntoRemovePoint(_onlineNpc);
        }

        private void onCompleteGoingToCashier(IOnlineNpc _onlineNpc)
        {
            // Marks the NPC as queued. If it is already at the head it starts paying at once;
            // otherwise a later arrival in QueueInCashier checks again.
            server_setNpcState(_onlineNpc, ENpcState.QueueInCashier);
            onQueueInCashier(_onlineNpc);
        }

        private void onCompleteGoingToRemove(IOnlineNpc _npc)
        {
            removeNpc(_npc.getId());
        }

        private void onCompleteGoingToRak(IOnlineNpc _onlineNpc)
        {
            StartCoroutine(npcLookingRak(_onlineNpc));
        }

        /// <summary>
        /// Browsing at a claimed shelf. The rack is looked up before the wait. The wait is 2, 3 or
        /// 4 seconds, since the integer Range excludes 5. The visit is then counted, and the NPC
        /// buys only if there is stock and the first commodity is not over price. A full basket
        /// sends the NPC to queue. Otherwise, and after a refusal, the NPC moves to the next shelf.
        /// If no rack held its id, it just moves on.
        /// </summary>
        IEnumerator npcLookingRak(IOnlineNpc _onlineNpc)
        {
            RackObject _npcRakObject = rackManager.getRackObjectWithCustomer(_onlineNpc.getId());
            float _rCount = UnityEngine.Random.Range(2, 5);
            yield return new WaitForSeconds(_rCount);
            if (_npcRakObject != null)
            {
                OnlineNpc _npc = _onlineNpc as OnlineNpc;
                onlineNpcManager.server_addVisitRackCount(_npc.getId(), 1);
                List<ICommoditySellTransient> _commoditiesToBuy = getCommoditiesToBuy(_npcRakObject);

                bool _isCanBuyCommodities = _commoditiesToBuy != null && _commoditiesToBuy.Count > 0;
                // Only the first commodity's price is checked, and it decides for the whole lot
                // taken from this rack.
                bool _isOverPrice = _isCanBuyCommodities ? _commoditiesToBuy[0].isOverPrice() : false;
                if (_isCanBuyCommodities&&!_isOverPrice)
                {
                    _npc.playGetCommodityAnimation();
                    yield return new WaitForSeconds(0.75f);
                    onlineNpcManager.server_addNpcBuyedItem(_npc.getId(), _commoditiesToBuy);
                    rackManager.server_RemoveCommodity(_npcRakObject.getId(), _commoditiesToBuy);
                    if (_npc.isShoppingItemMax())
                    {
                        // Waits until the NPC has joined the queue before freeing the rack.
                        yield return StartCoroutine(moveNpcIntoCashier(_onlineNpc));
                        resetRackCustomerId(_npcRakObject);
                        yield break;
                    }
                }
                else
                {
                    _npc.playShakingHeadNoAnimation();
                    yield return new WaitForSeconds(0.75f);
                }
                
            }
            moveNpcIntoRak(_onlineNpc);
            // Freed only after the next shelf has been chosen, so the rack just left is still
            // claimed during that choice.
            resetRackCustomerId(_npcRakObject);
        }

        private void resetRackCustomerId(RackObject _npcRakObject)
        {
            if (_npcRakObject != null)
            {
                rackManager.server_setCustomerId(_npcRakObject.getId(), -1);
            }
        }

        /// <summary>
        /// Takes 1 to 3 items from the front of the rack's sub-items, since Range(1, 4) excludes 4,
        /// capped at the stock. For example, 2 items on the shelf and a roll of 3 take both. Each
        /// taken sub-item must be an ICommoditySellTransient or the cast throws. No stock gives an
        /// empty list.
        /// </summary>
        private static List<ICommoditySellTransient> getCommoditiesToBuy(RackObject _npcRakObject)
        {
            List<ICommoditySellTransient> _commoditiesToBuy = new List<ICommoditySellTransient>();
            List<ITransient> _rackSubItems = _npcRakObject.getTransient().getSubItems();
            
            if (_rackSubItems != null && _rackSubItems.Count > 0)
            {
                int _minItemToBuy = 1;
                int _maxItemToBuy = 4;
                int _itemToBuy = UnityEngine.Random.Range(_minItemToBuy, _maxItemToBuy);
                
                if (_itemToBuy>_rackSubItems.Count)
                {
                    _itemToBuy = _rackSubItems.Count;
                }
                for (int i = 0; i < _itemToBuy; i++)
                {
                    ICommoditySellTransient _commodity = (ICommoditySellTransient)_rackSubItems[i];
                    _commoditiesToBuy.Add(_commodity);
                }
            }
            return _commoditiesToBuy;
        }

        private void onCompleteGoingToReturnBag(IOnlineNpc _onlineNpc)
        {
            StartCoroutine(doReturnBag(_onlineNpc));
        }

        /// <summary>
        /// Removes the bag, waits 1.25 s, then sends the NPC home.
        /// </summary>
        private IEnumerator doReturnBag(IOnlineNpc _onlineNpc)
        {
            onlineNpcManager.server_removeNpcEquipment(_onlineNpc.getId());
            yield return new WaitForSeconds(1.25f);
            moveNpcIntoRemovePoint(_onlineNpc);
        }

        /// <summary>
        /// After reaching the bag rack: if no shelf is stocked and unclaimed, the NPC leaves
        /// without a bag. Otherwise it gets a left or right bag at equal odds and is sent to its
        /// first shelf.
        /// </summary>
        private void onCompleteGoingToRakBag(IOnlineNpc _onlineNpc)
        {
            List<RackObject> _rackWithCommoditiesAndNoCustomer =
                rackManager.getRackWithCommoditiesAndNoCustomer();
            if (_rackWithCommoditiesAndNoCustomer.Count <= 0)
            {
                moveNpcIntoRemovePoint(_onlineNpc);
                return;
            }
            
            EquipmentPersistent _equipment =
                (int)UnityEngine.Random.Range(0, 2) == 0 ? prefabLBagEquipment : prefabRBagEquipment;
            onlineNpcManager.server_setNpcEquipment(_onlineNpc.getId(), _equipment.getId());
            moveNpcIntoRak(_onlineNpc);
        }

        /// <summary>
        /// Returns whether the queue accepted the NPC; moveNpcIntoCashier changes state only on
        /// true.
        /// </summary>
        private bool npcQueueIntoCashier(IOnlineNpc _onlineNpc)
        {
            return queueManager.JoinQueue(_onlineNpc as IQueueObject);
        }

        [Server]
        private void removeNpc(int _id)
        {
            // Clients log and return without removing anything.
            if (!isServer)
            {
                Debug.Log("Not a server");
                return;
            }
            onlineNpcManager.server_removeNpc(_id);
        }

        /// <summary>
        /// Joining needs no action here; the NPC's moves come from onQueueUpdated and from its
        /// state.
        /// </summary>
        public void onQueued(IQueueTransient _queueTransient)
        {
        }

        /// <summary>
        /// Whenever a slot changes, the NPC walks to the slot's position and rotation; ids with no
        /// spawned NPC are skipped.
        /// </summary>
        public void onQueueUpdated(IQueueTransient _queueTransient)
        {
            OnlineNpc _npc = onlineNpcManager.getSpawnedNpc(_queueTransient.getObjectId());
            if (_npc != null)
            {
                _npc.server_moveNpc(_queueTransient.getPosition(), this, _queueTransient.getRotation());   
            }
        }

        /// <summary>
        /// On leaving the queue the NPC stops facing players and heads to pickup. The queue entry
        /// is destroyed even when no NPC was found.
        /// </summary>
        public void onDequeued(IQueueTransient _queueTransient)
        {
            OnlineNpc _npc = onlineNpcManager.getSpawnedNpc(_queueTransient.getObjectId());
            if (_npc != null)
            {
                removeFacePlayer(_npc);
                moveNpcIntoPickupShoppingPoint(_npc);
            }
            _queueTransient.destroy(false);
        }


        public OnlineNpc getFirstWaitPaymentNpc()
        {
            // The first NPC in the order getNpcsWithState returns, or null when nobody is waiting.
            List<OnlineNpc> _onlineNpcs = onlineNpcManager.getNpcsWithState(ENpcState.WaitPayment);
            if (_onlineNpcs.Count <= 0)
            {
                return null;
            }
            return _onlineNpcs[0];
        }
        /// <summary>
        /// Starts false, so NPCs spawned before openMarket are sent home.
        /// </summary>
        private bool opened;
        /// <summary>
        /// Server only: pauses spawning. NPCs already inside carry on unless sendAllCustomersToHome
        /// is called.
        /// </summary>
        public void closeMarket()
        {
            if (!isServer)
            {
                return;
            }
            opened = false;
            npcSpawner.pause();
        }

        public void sendAllCustomersToHome()
        {
            sendAllNpcsOutsideToHome();
            checkAllCustomersGoingHome();
        }
        /// <summary>
        /// Only NPCs still heading for the bag rack are sent home; those shopping or queuing
        /// finish. Each is sent without the delayed check, leaving the one immediate check in
        /// sendAllCustomersToHome.
        /// </summary>
        private void sendAllNpcsOutsideToHome()
        {
            List<OnlineNpc> _npcCanSentOutToHome = onlineNpcManager.getNpcsWithState(ENpcState.GoingToRakBag);
            for (int i = 0; i < _npcCanSentOutToHome.Count; i++)
            {
                moveNpcIntoRemovePoint(_npcCanSentOutToHome[i], false);
            }
        }

        /// <summary>
        /// Server only: resumes spawning and lets new NPCs walk in.
        /// </summary>
        public void openMarket()
        {
            if (!isServer)
            {
                return;
            }
            opened = true;
            npcSpawner.resume();
        }

        /// <summary>
        /// Clears the customer id on every rack that currently has one, whichever NPC holds it.
        /// </summary>
        public void resetInvalidRackWithCustomer()
        {
            foreach (RackObject _rackObject in
                from _r in rackManager.getRacks() where _r.hasCustomer() select _r)
            {
                resetRackCustomerId(_rackObject);
            }
        }
    }
}
