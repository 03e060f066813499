// The store's part of the gameplay scene: the market, racks and their dock, the price tag editor,
// customers (spawner, manager, prefab), the queue, the till (cash side and card side), the hired
// cashier, the farm store's doors and sign, their databases and views. Growing's objects it also
// needs (box manager, commodity database, growbed and nutrient mediators) are taken from the scene,
// the daily report from the staff's dailyReportMediator.
using System.Collections.Generic;
using System.Linq;
using Aquaponics.Box;
using Aquaponics.Box.Data;
using Aquaponics.BoxInfo;
using Aquaponics.Cashier;
using Aquaponics.Cashier.CashierMachine;
using Aquaponics.Cashier.CreditCardMachine;
using Aquaponics.Character;
using Aquaponics.Commodity;
using Aquaponics.FarmStore;
using Aquaponics.FirstPersonSandbox;
using Aquaponics.InteractableGrowbed;
using Aquaponics.InteractableSystem;
using Aquaponics.Market;
using Aquaponics.Market.CommoditySynchronizer;
using Aquaponics.Npc;
using Aquaponics.Payment;
using Aquaponics.PlayerGrowbed;
using Aquaponics.PriceTag;
using Aquaponics.Queue;
using Aquaponics.Rack;
using Aquaponics.Rack.Data;
using Aquaponics.StorageSell;
using Aquaponics.Tablet;
using Cinemachine;
using Hydroponic.DailyReport;
using Mirror;
using Nutrient.Mediator;
using RENNOVIA.ProgressView;
using RENNOVIA.UI.Legend;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Catalogue ids: 1 to 3 key the entries rackDatabase builds, and 4 and 5 key the cash and
        /// card entries in customerEquipment. MarketMain looks those last two up through
        /// equipment.find, beside the literal ids 1, 2 and 3 for the bags and the box.
        /// </summary>
        public const int PLANT_SHELF_ID = 1;
        public const int LARGE_PLANT_SHELF_ID = 2;
        public const int CONTAINER_BOX_RACK_ID = 3;
        public const int MONEY_EQUIPMENT_ID = 4;
        public const int CARD_EQUIPMENT_ID = 5;

        /// <summary>
        /// The build runs in dependency order: databases, views, racks, market mediators,
        /// customers, the till, then MarketMain and the farm store. Each object is made before
        /// anything that is handed it. PaymentToCashierMediator is created before MarketMain, and
        /// MarketMain takes it, so the link back from payment to MarketMain is set afterwards. The
        /// last two Set calls link objects to ones that exist only once the rest is built.
        /// </summary>
        static partial void buildStore(Gameplay scene)
        {
            // Every non-networked store object and marker point below is a child of this root
            // under scene.world; the networked roots are made without a parent.
            Transform store = Make("Store", scene.world.transform).transform;

            DatabaseCommodity commodities = scene.databaseCommodity;
            // The commodity database goes into the rack database because each shelf prefab built
            // there carries a RackCommoditySynchronizer holding it.
            DatabaseRack racks = rackDatabase(commodities);
            // One equipment database serves two users: the customer prefab's character, and
            // MarketMain's bag, box, cash and card prefab fields.
            DatabaseEquipment equipment = customerEquipment();

            // UI the store's views use
            // a root: the legend keeps itself across scenes
            Activate(Add<GlobalLegendView>(Make("GlobalLegend")).gameObject).AddComponent<Canvas>();
            // The hold progress view gets its own Canvas, as the legend root above does.
            ProgressViewWithText holdProgress = Add<ProgressViewWithText>(Make("StoreHoldProgress", scene.ui));
            holdProgress.gameObject.AddComponent<Canvas>();
            EditPriceTagView editPriceTagView = Add<EditPriceTagView>(Make("EditPriceTag", scene.ui));
            BoxInfoView boxInfoPrefab = boxInfoViewPrefab();

            // growing's objects the store leans on (boxes, growbed and nutrient mediators)
            BoxManager boxManager = scene.boxManager;
            // Like the box manager, these come from the scene rather than being built here; the
            // growbed mediator is given boxToRack at the end of this method.
            NutrientMediator nutrientMediator = scene.nutrientMediator;
            PlayerGrowbedMediator playerGrowbedMediator = scene.playerGrowbedMediator;

            // racks: the dock, two initial shelves, the bag rack customers take a bag from
            GameObject dockGo = networked("RackDock");
            // The dock sits at (-4, 0, 4), half a unit from the ShelfMoveSpot marker at (-3, 0,
            // 4.5).
            dockGo.transform.position = new Vector3(-4f, 0f, 4f);
            RackDock dock = Add<RackDock>(dockGo);
            // The bag rack stands at z 8 and its rackPoint at z 7, one unit in front of it on the
            // customers' side.
            RackObject bagRack = Add<RackObject>(place(Make("BagRack", store), new Vector3(-2f, 0f, 8f)), ("rackPoint", point(store, "BagRackPoint", new Vector3(-2f, 0f, 7f))));
            // Both initial templates stand on the shelf row at z 8, at x 1 and x 3, the same x as
            // ShelfSpot1 and ShelfSpot2.
            List<GameObject> templates = new List<GameObject>
            {
                place(Make("ShelfTemplate1", store), new Vector3(1f, 0f, 8f)),
                place(Make("ShelfTemplate2", store), new Vector3(3f, 0f, 8f)),
            };
            // where the player finds the initial shelves and their price tags (the spawned shelves share one name)
            point(store, "ShelfSpot1", new Vector3(1f, 0.6f, 8f));
            point(store, "ShelfSpot2", new Vector3(3f, 0.6f, 8f));
            // HarvestBoxSpot2 lies at x -10 and height 0.3, on the line of the two InitBoxPoints
            // passed to FarmStoreMediator, between their z values of 0 and -4.
            point(store, "HarvestBoxSpot2", new Vector3(-10f, 0.3f, -0.5f));
            point(store, "ShelfMoveSpot", new Vector3(-3f, 0f, 4.5f));
            // The 1.4 and 7.6 come from the first template at (1, 0, 8) plus the shelf prefab's
            // PriceTag offset (0, 1.4, -0.4): 8 - 0.4 = 7.6.
            point(store, "PriceTagSpot1", new Vector3(1f, 1.4f, 7.6f));
            // Each template gets the plant shelf entry, so both initial shelves count as four-slot
            // plant shelves. First throws if no entry has id 1, and rackDatabase always adds one.
            foreach (GameObject template in templates)
            {
                Add<RackPersistentReference>(template, ("persistent", racks.getSerializableObjectPersistents().First(r => r.getId() == PLANT_SHELF_ID)));
            }
            // RackManager receives the racks database, the bag rack, the store root as parent, the
            // dock, the two templates and an empty list of area blockers.
            RackManager rackManager = Add<RackManager>(networked("RackManager"),
                ("databaseRack", racks), ("rackBagObject", bagRack), ("rackParent", store), ("rackDock", dock),
                ("areaBlockers", new List<AreaBlocker>()), ("initialRackTemplates", templates));

            // the box and rack mediators, the price tag editor
            GameObject market = networked("Market");
            // All three market mediators, and later MarketMain and the payment mediator, share the
            // one networked Market object. The rack mediator is passed to both BoxToRackMediator
            // and MarketMain.
            PlayerInteractableRackMediator rackMediator = Add<PlayerInteractableRackMediator>(market);
            // Boxes moved onto racks deploy from (-1, 0.3, 1), one unit along x from the
            // NewHarvestBox at (-2, 0.3, 1).
            BoxToRackMediator boxToRack = Add<BoxToRackMediator>(market,
                ("databaseCommodity", commodities), ("databaseRack", racks), ("rackManager", rackManager), ("boxManager", boxManager),
                ("boxDeployPoint", point(store, "BoxDeployPoint", new Vector3(-1f, 0.3f, 1f))), ("playerInteractableRackMediator", rackMediator));
            // The price tag editor gets the editor view plus the rack manager and commodity
            // database, which the shelves' PriceTagObjects also tie into.
            EditPriceTagMediator editPriceTag = Add<EditPriceTagMediator>(market,
                ("editPriceTagView", editPriceTagView), ("rackManager", rackManager), ("databaseCommodity", commodities));

            // customers: spawner, manager, queue
            GameObject npcPrefab = customerPrefab(equipment);
            // The NPC database holds one entry, id 1, named Customer, whose prefab is the customer
            // built with the shared equipment.
            DatabaseNpc npcs = ScriptableObject.CreateInstance<DatabaseNpc>();
            Set(npcs, "scriptableObjectData", new List<NpcPersistent> { entry<NpcPersistent>(1, ("npcName", "Customer"), ("prefab", npcPrefab)) });
            // maxNpc is 3, the same as the number of queue points given to the QueueManager below.
            OnlineNpcManager npcManager = Add<OnlineNpcManager>(networked("OnlineNpcManager"), ("databaseNpc", npcs), ("maxNpc", 3));
            // Customers appear at a single deploy point at (0, 0, 13), behind the shelf row at z
            // 8. The interval is passed as the pair 3 and 5.
            NpcSpawner spawner = Add<NpcSpawner>(Make("NpcSpawner", store), ("intervalDeployNpc", new Vector2(3f, 5f)),
                ("npcDeployPoints", new List<Transform> { point(store, "NpcDeployPoint", new Vector3(0f, 0f, 13f)) }),
                ("onlineNpcManager", npcManager));
            // Only QueuePoint1, the spot nearest the counter at z 1.5, is turned 180 degrees about
            // y, to face -z toward the till. The others step back 1.4 units each in z with
            // identity rotation.
            QueueManager queue = Add<QueueManager>(networked("QueueManager"), ("queuePoints", new List<Transform>
            {
                point(store, "QueuePoint1", new Vector3(5.2f, 0f, 2.6f), Quaternion.Euler(0f, 180f, 0f)),
                point(store, "QueuePoint2", new Vector3(5.2f, 0f, 4f)),
                point(store, "QueuePoint3", new Vector3(5.2f, 0f, 5.4f)),
            }));

            // the till: the counter the player enters, the cash side, the card side, the hired cashier
            CashierObject cashierObject = till(store, out CashierManager cashierManager);
            // The hired cashier stands at (5, 0, 0.8), between the counter at z 1.5 and the
            // behind-cashier spot at z 0.5.
            GameObject hired = place(Make("HiredCashier", store), new Vector3(5f, 0f, 0.8f));
            // The hired cashier's body gets a fresh, empty equipment database, unlike customers,
            // whose bodies get the shared one.
            OfflineCashierNpc hiredCashier = Add<OfflineCashierNpc>(hired, ("characterObject", character(Make("Body", hired.transform), ScriptableObject.CreateInstance<DatabaseEquipment>())));
            // BehindCashier repeats the position (5, 0, 0.5) of the CashierPlayerPoint made in
            // till. The payment mediator gets no marketMain here; that is set once MarketMain
            // exists.
            PaymentToCashierMediator payment = Add<PaymentToCashierMediator>(market,
                ("cashierManager", cashierManager), ("tweeningNpcDollarTarget", point(store, "DollarTarget", new Vector3(5f, 1f, 3f))),
                ("offlineCashierNpc", hiredCashier), ("playerPositionBehindCashier", point(store, "BehindCashier", new Vector3(5f, 0f, 0.5f))));

            // MarketMain gathers almost every object built so far. Equipment ids 1, 2 and 3 give
            // the left bag, right bag and shopping box prefabs. FactoryShoppingList is built
            // inline on its own child of the store.
            MarketMain marketMain = Add<MarketMain>(market,
                ("pickupShoppingPoint", point(store, "PickupShoppingPoint", new Vector3(7f, 0f, 3f))),
                ("toteBag", Make("ToteBagOnCounter", store)), ("boxBag", Make("BoxBagOnCounter", store)),
                ("rackManager", rackManager), ("queueManager", queue), ("npcSpawner", spawner),
                ("factoryShoppingList", Add<Aquaponics.ShoppingList.FactoryShoppingList>(Make("FactoryShoppingList", store), ("databaseCommodity", commodities))),
                ("prefabLBagEquipment", equipment.find(1)), ("prefabRBagEquipment", equipment.find(2)), ("prefabBoxEquipment", equipment.find(3)),
                ("prefabMoneyEquipment", equipment.find(MONEY_EQUIPMENT_ID)), ("prefabCreditCardEquipmennt", equipment.find(CARD_EQUIPMENT_ID)),
                ("holdProgressView", holdProgress), ("paymentToCashierMediator", payment), ("playerInteractableRackMediator", rackMediator),
                ("boxToRackMediator", boxToRack), ("editPriceTagMediator", editPriceTag), ("playerGrowbedMediator", playerGrowbedMediator));
            // This closes the payment and MarketMain cycle, because MarketMain needed the payment
            // mediator at construction.
            Set(payment, "marketMain", marketMain);

            // the farm store: doors, sign, greenhouse, the new-harvest-box spot, the day's report
            DoorObject storeDoor = door(store, "StoreDoor", new Vector3(0f, 0f, 2f));
            // The sign is built as a DoorObject too, so it has the same closed and opened pair
            // that door makes.
            DoorObject storeSign = door(store, "StoreSign", new Vector3(2f, 0f, 2f));
            DoorObject greenhouseDoor = door(store, "GreenhouseDoor", new Vector3(-6f, 0f, 0f));
            // The greenhouse lockable gets one empty child for each of its locked and unlocked
            // lists.
            LockableObject greenhouse = Add<LockableObject>(Make("Greenhouse", store),
                ("lockedObjects", new List<GameObject> { Make("GreenhouseLocked", store) }),
                ("unlockedObjects", new List<GameObject> { Make("GreenhouseUnlocked", store) }));
            // The NewHarvestBox is what the player picks up to deploy a new box; it is passed to
            // FarmStoreMediator as deployBoxObject.
            GameObject newBox = place(Make("NewHarvestBox", store), new Vector3(-2f, 0.3f, 1f));
            // The 0.5 by 0.4 by 0.5 collider gives the interactable box something to hit.
            Add<BoxCollider>(newBox, ("m_Size", new Vector3(0.5f, 0.4f, 0.5f)));
            HoldInteractableObject newBoxInteractable = Add<HoldInteractableObject>(newBox);
            // The three harvest box points line up at x -3 and height 0.3, stepping z by -1 from 0
            // to -2.
            DeployPoint harvestBoxPoints = Add<DeployPoint>(Make("HarvestBoxPoints", store), ("deployPoints", new List<Transform>
            {
                point(store, "HarvestBoxPoint1", new Vector3(-3f, 0.3f, 0f)),
                point(store, "HarvestBoxPoint2", new Vector3(-3f, 0.3f, -1f)),
                point(store, "HarvestBoxPoint3", new Vector3(-3f, 0.3f, -2f)),
            }));
            // FarmStoreMediator takes objects from both halves: the growing mediators and
            // databases, the market objects, the doors and greenhouse, the box points, the daily
            // report mediator taken from the scene, and the box info view prefab.
            Add<FarmStoreMediator>(networked("FarmStoreMediator"),
                ("nutrientMediator", nutrientMediator), ("boxToRackMediator", boxToRack), ("playerGrowbedMediator", playerGrowbedMediator),
                ("databaseBox", scene.databaseBox), ("marketMain", marketMain), ("databaseCommodity", commodities),
                ("storeDoorObject", storeDoor), ("storeSignObject", storeSign), ("greenhouseDoorObject", greenhouseDoor), ("greenhouseObject", greenhouse),
                ("harvestBoxDeployPoint", harvestBoxPoints), ("deployBoxObject", newBoxInteractable),
                ("initBoxPoints", new List<Transform> { point(store, "InitBoxPoint1", new Vector3(-10f, 0.3f, 0f)), point(store, "InitBoxPoint2", new Vector3(-10f, 0.3f, -4f)) }),
                ("moveBoxPoints", new List<Transform> { point(store, "MoveBoxPoint", new Vector3(-2f, 0.3f, -1f)) }),
                ("dailyReportMediator", dailyReportMediator(scene)),
                ("boxInfoViewPrefab", boxInfoPrefab));

            // The player data mediator learns the cashier object only after till has built it.
            Set(scene.playerDataMediator, "cashierObject", cashierObject);
            // The growbed mediator, taken from the scene, gets BoxToRackMediator now that both
            // exist.
            Set(playerGrowbedMediator, "boxToRackMediator", boxToRack);
        }

        // ---- shared objects ----

        /// <summary>A networked scene root: StartHost activates and spawns it.</summary>
        private static GameObject networked(string _name)
        {
            // No parent is passed, so each networked object is a scene root, as the summary above
            // requires.
            GameObject go = Make(_name);
            go.AddComponent<NetworkIdentity>();
            return go;
        }

        /// <summary>
        /// The position set is the world position, and the same object is returned so calls can
        /// nest inside Make and Add.
        /// </summary>
        private static GameObject place(GameObject _go, Vector3 _position)
        {
            _go.transform.position = _position;
            return _go;
        }

        /// <summary>
        /// The world position and rotation are set after parenting, so they hold whatever the
        /// parent's transform is. A null rotation means identity.
        /// </summary>
        private static Transform point(Transform _parent, string _name, Vector3 _position, Quaternion? _rotation = null)
        {
            Transform t = Make(_name, _parent).transform;
            t.position = _position;
            t.rotation = _rotation ?? Quaternion.identity;
            return t;
        }

        // ---- data ----

        /// <summary>The shelves: their catalogue entries (names and prices come from DatabaseRack.tsv) and prefabs.</summary>
        private static DatabaseRack rackDatabase(DatabaseCommodity _commodities)
        {
            // Every entry is unlocked; both shelves are for plants, and the container box has no
            // commodity type.
            DatabaseRack db = ScriptableObject.CreateInstance<DatabaseRack>();
            List<RackPersistent> entries = new List<RackPersistent>
            {
                entry<RackPersistent>(PLANT_SHELF_ID, ("key", "plant-shelf"), ("rackName", "Plant Shelf"), ("basePrice", 100), ("commodityType", ECommodityType.Plant), ("locked", false)),
                entry<RackPersistent>(LARGE_PLANT_SHELF_ID, ("key", "large-plant-shelf"), ("rackName", "Large Plant Shelf"), ("basePrice", 200), ("commodityType", ECommodityType.Plant), ("locked", false)),
            };
            // The plant shelf gets 4 slots and every other entry in this loop, here only the large
            // plant shelf, gets 6. The container box is added after the loop, so it gets no
            // prefab.
            foreach (RackPersistent entry in entries)
            {
                Set(entry, "prefab", shelfPrefab(entry, _commodities, entry.getId() == PLANT_SHELF_ID ? 4 : 6));
            }
            // The container box: sold in the rack shop under its box's key (the shop buys it as that box).
            entries.Add(entry<RackPersistent>(CONTAINER_BOX_RACK_ID, ("key", "box-container"), ("rackName", "Container Box"), ("basePrice", 50), ("commodityType", ECommodityType.None), ("locked", false)));
            // The database holds all three entries, ids 1, 2 and 3.
            Set(db, "scriptableObjectData", entries);
            return db;
        }

        /// <summary>
        /// A networked shelf prefab is built in one order: collider, rack point, hold interaction,
        /// persistent reference, move preview, slot storage, price tag and commodity sync, then
        /// RackObject last.
        /// </summary>
        private static GameObject shelfPrefab(RackPersistent _persistent, DatabaseCommodity _commodities, int _slots)
        {
            using (EngineLoop.PrefabScope())
            {
                // Spaces are dropped from the rack name: "Large Plant Shelf" gives the object name
                // "LargePlantShelf".
                GameObject shelf = new GameObject(_persistent.getRackName().Replace(" ", ""));
                shelf.layer = ITEM_LAYER;
                shelf.AddComponent<NetworkIdentity>();
                // The collider is 1.2 high and centred at 0.6, so it spans from the shelf's origin
                // on the floor up to 1.2.
                Add<BoxCollider>(shelf, ("m_Size", new Vector3(1.2f, 1.2f, 0.5f)), ("m_Center", new Vector3(0f, 0.6f, 0f)));
                GameObject rackPoint = new GameObject("RackPoint");
                rackPoint.transform.SetParent(shelf.transform, false);
                // The rack point sits one unit in front of the shelf along local -z, as the bag
                // rack's does.
                rackPoint.transform.localPosition = new Vector3(0f, 0f, -1f);
                HoldInteractableObject hold = Add<HoldInteractableObject>(shelf);
                Add<RackPersistentReference>(shelf, ("persistent", _persistent));
                // moving places a preview of the shelf where the player looks; the preview's body
                // sits on the player's layer, so the aim at the shelf itself never stops on it
                GameObject preview = new GameObject("Preview");
                preview.transform.SetParent(shelf.transform, false);
                preview.layer = PLAYER_LAYER;
                Add<BoxCollider>(preview, ("m_Size", new Vector3(1.2f, 1.2f, 0.5f)), ("m_Center", new Vector3(0f, 0.6f, 0f)));
                Add<SandboxItem>(shelf, ("itemCloneContainer", preview));
                // The ground mask has only the single bit GROUND_LAYER set.
                Add<HFSCloneObjectStrategy>(shelf, ("groundLayer", (LayerMask)(1 << GROUND_LAYER)));
                GameObject storage = new GameObject("Storage");
                storage.transform.SetParent(shelf.transform, false);
                List<Transform> slots = new List<Transform>();
                // Slot x follows -0.5 + 0.2 * i. Four slots give -0.5, -0.3, -0.1 and 0.1; six
                // reach 0.5. Either way they stay inside the collider's 1.2 width, which spans x
                // from -0.6 to 0.6.
                for (int i = 0; i < _slots; i++)
                {
                    GameObject slot = new GameObject("Slot" + i);
                    slot.transform.SetParent(storage.transform, false);
                    slot.transform.localPosition = new Vector3(-0.5f + 0.2f * i, 0.8f, 0f);
                    slots.Add(slot.transform);
                }
                // The storage component lives on the Storage child and holds the slot transforms
                // in index order.
                Add<PlantSellStorage>(storage, ("containers", slots));
                GameObject tag = new GameObject("PriceTag");
                tag.transform.SetParent(shelf.transform, false);
                // The tag hangs at height 1.4 and 0.4 toward -z, on the same face as the rack
                // point, above the collider's top at 1.2.
                tag.transform.localPosition = new Vector3(0f, 1.4f, -0.4f);
                Add<BoxCollider>(tag, ("m_Size", new Vector3(0.3f, 0.15f, 0.05f)));
                Add<InteractableObject>(tag);
                // Each tag gets its own PriceTagView as a child, which the PriceTagObject on the
                // tag holds.
                PriceTagView view = Add<PriceTagView>(Make("PriceTagView", tag.transform));
                Add<PriceTagObject>(tag, ("priceTagView", view));
                Add<RackCommoditySynchronizer>(shelf, ("databaseCommodity", _commodities));
                // RackObject is added last because it takes the hold interactable and the
                // RackPersistentReference added earlier. GetComponent finds the reference already
                // on the shelf.
                Add<RackObject>(shelf, ("rackPoint", rackPoint.transform), ("interactableObject", hold), ("persistentReference", shelf.GetComponent<RackPersistentReference>()));
                return shelf;
            }
        }

        /// <summary>What customers carry: two bags, the shopping box, cash and a credit card.</summary>
        private static DatabaseEquipment customerEquipment()
        {
            // Only payment items, the cash and the card, get a 0.25 cube collider, a
            // PaymentInstrument and an Outline; the bags and the shopping box stay bare objects.
            GameObject Item(string _name, EPaymentType _payment)
            {
                GameObject go = new GameObject(_name);
                if (_payment != EPaymentType.None)
                {
                    Add<BoxCollider>(go, ("m_Size", new Vector3(0.25f, 0.25f, 0.25f)));
                    Add<PaymentInstrument>(go, ("paymentType", _payment), ("outline", go.AddComponent<Outline>()));
                }
                return go;
            }
            List<EquipmentPersistent> entries;
            // Item is called from inside this scope, so all five equipment objects are created
            // within it.
            using (EngineLoop.PrefabScope())
            {
                // Ids 1 and 2 carry in one hand each and id 3 in both hands. The cash and card use
                // ExtendRightHand, and all but the left bag attach at the right hand.
                entries = new List<EquipmentPersistent>
                {
                    entry<EquipmentPersistent>(1, ("characterAnimation", EAnimationParameter.CarryLeftHand), ("equipmentPoint", EEquipmentPoint.LeftHand), ("prefabEquipment", Item("LeftBag", EPaymentType.None))),
                    entry<EquipmentPersistent>(2, ("characterAnimation", EAnimationParameter.CarryRightHand), ("equipmentPoint", EEquipmentPoint.RightHand), ("prefabEquipment", Item("RightBag", EPaymentType.None))),
                    entry<EquipmentPersistent>(3, ("characterAnimation", EAnimationParameter.CarryTwoHand), ("equipmentPoint", EEquipmentPoint.RightHand), ("prefabEquipment", Item("ShoppingBox", EPaymentType.None))),
                    entry<EquipmentPersistent>(MONEY_EQUIPMENT_ID, ("characterAnimation", EAnimationParameter.ExtendRightHand), ("equipmentPoint", EEquipmentPoint.RightHand), ("prefabEquipment", Item("Cash", EPaymentType.Money))),
                    entry<EquipmentPersistent>(CARD_EQUIPMENT_ID, ("characterAnimation", EAnimationParameter.ExtendRightHand), ("equipmentPoint", EEquipmentPoint.RightHand), ("prefabEquipment", Item("CreditCard", EPaymentType.CreditCard))),
                };
            }
            DatabaseEquipment db = ScriptableObject.CreateInstance<DatabaseEquipment>();
            Set(db, "scriptableObjectData", entries);
            return db;
        }

        // ---- objects ----

        /// <summary>A body with the two hand points that carried things attach to.</summary>
        private static CharacterObject character(GameObject _body, DatabaseEquipment _equipment)
        {
            // handPoints is called with 0.3 before the components are added.
            handPoints(_body.transform, 0.3f);
            // The Animator is added to the body itself and handed straight to the animation
            // control.
            return Add<CharacterObject>(_body,
                ("animationControl", Add<CharacterAnimationControl>(_body, ("animator", _body.AddComponent<Animator>()))),
                ("equipmentControl", Add<CharacterEquipmentControl>(_body)),
                ("databaseEquipment", _equipment));
        }

        /// <summary>
        /// The customer is a networked NavMeshAgent root that moves at speed 3.5 and stops within
        /// 0.1. Its carried items attach to a child Character body built with the shared equipment.
        /// </summary>
        private static GameObject customerPrefab(DatabaseEquipment _equipment)
        {
            using (EngineLoop.PrefabScope())
            {
                GameObject npc = new GameObject("Customer");
                npc.AddComponent<NetworkIdentity>();
                NavMeshAgent agent = Add<NavMeshAgent>(npc);
                agent.speed = 3.5f;
                agent.stoppingDistance = 0.1f;
                NpcMovement movement = Add<NpcMovement>(npc, ("agent", agent));
                GameObject body = new GameObject("Character");
                body.transform.SetParent(npc.transform, false);
                character(body, _equipment);
                Add<OnlineNpc>(npc, ("npcMovement", movement));
                return npc;
            }
        }

        /// <summary>
        /// The till builds three parts: the cash machine with bills and a change pile, the card
        /// reader with a num pad, and the networked counter that ties both together. The counter's
        /// CashierManager goes out through _manager.
        /// </summary>
        private static CashierObject till(Transform _store, out CashierManager _manager)
        {
            // the cash side: five bills, the pile of given change, the panel
            CashierMachinePanel panel;
            CashierSlotItem slotPrefab;
            using (EngineLoop.PrefabScope())
            {
                // The slot item prefab is made inside the prefab scope, while the panel that uses
                // it is an ordinary child of the cash side.
                slotPrefab = Add<CashierSlotItem>(new GameObject("CashierSlotItem"));
            }
            GameObject cashSide = place(Make("CashierMachine", _store), new Vector3(4.2f, 1f, 1.6f));
            panel = Add<CashierMachinePanel>(Make("CashierMachinePanel", cashSide.transform), ("prefabSlotItem", slotPrefab));
            List<InteractableDollar> bills = new List<InteractableDollar>();
            // Five bills lie in a row at height 1 and z 1.6, with x from 3.8 + 0.15 * i: 3.8,
            // 3.95, 4.1, 4.25 and 4.4. Their parent, the cash machine, sits at x 4.2.
            int[] nominals = { 1, 5, 10, 20, 50 };
            for (int i = 0; i < nominals.Length; i++)
            {
                GameObject bill = place(Make("Dollar" + nominals[i], cashSide.transform), new Vector3(3.8f + 0.15f * i, 1f, 1.6f));
                Add<BoxCollider>(bill, ("m_Size", new Vector3(0.15f, 0.05f, 0.1f)));
                Add<InteractableObject>(bill);
                GameObject unit;
                using (EngineLoop.PrefabScope())
                {
                    // Each bill gets its own DollarUnit object made in the prefab scope, passed as
                    // satuanDollar next to the bill's nominal.
                    unit = new GameObject("DollarUnit" + nominals[i]);
                }
                bills.Add(Add<InteractableDollar>(bill, ("satuanDollar", unit.transform), ("nominal", nominals[i])));
            }
            // The change pile sits 0.3 nearer the counter edge than the bills, at z 1.3.
            GameObject pile = place(Make("GivenMoney", cashSide.transform), new Vector3(4.2f, 1f, 1.3f));
            Add<BoxCollider>(pile, ("m_Size", new Vector3(0.2f, 0.05f, 0.15f)));
            Add<InteractableObject>(pile);
            InteractableGivenMoney given = Add<InteractableGivenMoney>(pile);
            // The cash view ties the five bills, the change pile and the panel together on the
            // cash machine object.
            CashierMachineView cashView = Add<CashierMachineView>(cashSide, ("interactableDollars", bills), ("interactableGivenMoney", given), ("cashierMachinePanel", panel));

            // the card side: the reader, its panel and num pad
            GameObject cardSide = place(Make("CreditCardMachine", _store), new Vector3(5.9f, 1f, 1.5f));
            // The reader is one small interactable box at (5.9, 1, 1.5), on the far side of the
            // counter from the cash machine.
            Add<BoxCollider>(cardSide, ("m_Size", new Vector3(0.15f, 0.1f, 0.15f)));
            Add<InteractableObject>(cardSide);
            GameObject cardPanelGo = Make("CreditCardPanel", cardSide.transform);
            GraphicRaycaster raycaster = cardPanelGo.AddComponent<GraphicRaycaster>();
            List<NumPad> numpads = new List<NumPad>();
            // There are twelve keys, the digits 0 to 9 plus C and CE, and each NumPad is named
            // "Num" with its key.
            foreach (string key in new[] { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "C", "CE" })
            {
                numpads.Add(Add<NumPad>(Make("Num" + key, cardPanelGo.transform), ("key", key)));
            }
            CreditCardPanel cardPanel = Add<CreditCardPanel>(cardPanelGo, ("graphicRaycaster", raycaster), ("numpads", numpads));
            // The card view gets its own Cinemachine virtual camera, the card's transform and the
            // panel, all as children of the reader.
            CreditCardView cardView = Add<CreditCardView>(cardSide,
                ("virtualCamera", Make("CreditCardCamera", cardSide.transform).AddComponent<CinemachineVirtualCamera>()),
                ("cardTransform", Make("Card", cardSide.transform).transform), ("creditCardPanel", cardPanel));

            // the counter the player clicks to enter cashier mode, and the sales it shows
            GameObject counter = networked("Cashier");
            // The counter box is 1.5 by 1 by 0.5, centred at (5, 0.5, 1.5). CashierPlayerPoint is
            // one unit behind it, at z 0.5.
            counter.transform.position = new Vector3(5f, 0.5f, 1.5f);
            Add<BoxCollider>(counter, ("m_Size", new Vector3(1.5f, 1f, 0.5f)));
            Add<InteractableObject>(counter);
            CashierObject cashier = Add<CashierObject>(counter,
                ("playerPoint", point(_store, "CashierPlayerPoint", new Vector3(5f, 0f, 0.5f))),
                ("cashierMachine", cashView), ("creditCardMachine", cardView));
            // CashierManager gets its own networked root holding the counter. It is returned
            // through the out parameter, while the counter itself is the return value.
            _manager = Add<CashierManager>(networked("CashierManager"), ("cashierObject", cashier));
            return cashier;
        }

        /// <summary>
        /// A door is a root holding two same-sized children raised one unit, so each 2-high
        /// collider spans the floor to height 2. Only the closed child starts active.
        /// </summary>
        private static DoorObject door(Transform _store, string _name, Vector3 _position)
        {
            GameObject root = place(Make(_name, _store), _position);
            // The offset is added to the world position passed in, because place sets world
            // positions after parenting.
            GameObject closed = place(Make(_name + "Closed", root.transform), _position + new Vector3(0f, 1f, 0f));
            Add<BoxCollider>(closed, ("m_Size", new Vector3(1f, 2f, 0.1f)));
            GameObject opened = place(Make(_name + "Opened", root.transform), _position + new Vector3(0f, 1f, 0f));
            Add<BoxCollider>(opened, ("m_Size", new Vector3(1f, 2f, 0.1f)));
            opened.SetActive(false);
            return Add<DoorObject>(root, ("closedObjects", new List<GameObject> { closed }), ("openedObjects", new List<GameObject> { opened }));
        }
    }
}
