// The gameplay scene's growing area: the construction system with its loading dock and its kit catalogue,
// the growbed manager and the player's growbed mediator, the commodity, growbed, box and nutrient
// databases with their entries, the box and nutrient managers, the analytics views, and the prefabs
// they instantiate (growbed, commodity, kit, clone part, boxes, nutrient, fish). Art is blank: a model
// is an object with a MeshFilter (a unit cube for the casts), scaled.
using System.Collections.Generic;
using Aquaponics.AquaponicsGrowbed;
using Aquaponics.AquaponicsGrowbed.Storage;
using Aquaponics.Box;
using Aquaponics.Box.Data;
using Aquaponics.BoxInfo;
using Aquaponics.Commodity;
using Aquaponics.ConstructionSystem;
using Aquaponics.FirstPersonSandbox;
using Aquaponics.FishFlock;
using Aquaponics.GrowbedAnalytics;
using Aquaponics.InteractableGrowbed;
using Aquaponics.PlayerGrowbed;
using Aquaponics.StorageSell;
using Mirror;
using Nutrient;
using Nutrient.Mediator;
using Quantum.Core.Data.Persistent;
using RENNOVIA.ProgressView;
using Sandbox;
using UnityEngine;
using static Host.SceneKit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Where the kit is delivered and built (the assembly area).</summary>
        public static readonly Vector3 LOADING_DOCK = new Vector3(6f, 0f, 0f);

        /// <summary>
        /// Builds the growing area into the scene's world and UI. The databases come first because
        /// the managers and prefabs are handed them. The managers that get a NetworkIdentity are
        /// made as parentless roots, and the shared objects are stored on the Gameplay scene for
        /// its other builders.
        /// </summary>
        static partial void buildGrowing(Gameplay scene)
        {
            Transform world = scene.world.transform;

            // Each database is built once and shared by every manager and prefab below, so they
            // all see the same entries.
            DatabaseCommodity commodities = databaseCommodity();
            DatabaseAquaponicsGrowbed growbeds = databaseGrowbed();
            // The box database takes the commodities because its seed and fry box prefabs, and the
            // synchronizer on every box, hold that database.
            DatabaseBox boxes = databaseBox(commodities);
            DatabaseNutrient nutrients = databaseNutrient();

            // Given a parent, Make parents the object under the world, unlike the networked roots
            // below.
            Add<CommodityManager>(Make("CommodityManager", world), ("databaseCommodity", commodities));

            // The growbed manager and its inventory (networked: a root the host start spawns).
            GameObject growbedManagerObject = Make("InteractableGrowbedManager");
            // Make without a parent leaves this root inactive until activated. The identity and
            // the inventory go on the same root as the manager.
            growbedManagerObject.AddComponent<NetworkIdentity>();
            growbedManagerObject.AddComponent<InteractableGrowbedInventory>();
            // Each LayerMask is a single bit, holding just the one layer the manager casts
            // against.
            InteractableGrowbedManager growbedManager = Add<InteractableGrowbedManager>(growbedManagerObject,
                ("databaseAquaponicsGrowbed", growbeds),
                ("databaseCommodity", commodities),
                ("interactableGrowbedPrefab", interactableGrowbedPrefab(growbeds, commodities)),
                ("groundLayer", (LayerMask)(1 << GROUND_LAYER)),
                ("itemLayer", (LayerMask)(1 << ITEM_LAYER)));

            // The construction system, its loading dock and the kit catalogue.
            GameObject dock = Make("LoadingDock", world);
            // LOADING_DOCK puts the dock at (6,0,0).
            dock.transform.position = LOADING_DOCK;
            // The dock's area only answers its overlap check ("Ignore Raycast": the aim casts pass through).
            dock.layer = 2;
            // m_Size and m_Center are BoxCollider's own field names, set by reflection. The box is
            // 4×2×4, centred 1 up, so it spans x 4–8, y 0–2 and z -2–2 in world space.
            BoxCollider dockArea = Add<BoxCollider>(dock, ("m_Size", new Vector3(4f, 2f, 4f)), ("m_Center", new Vector3(0f, 1f, 0f)));
            // The part loading area sits 2.5 behind the dock (local -z), at world (6,0,-2.5). This
            // is the same offset the kit prefab gives its PartDeployPoint.
            GameObject partArea = Make("PartLoadingArea", dock.transform);
            partArea.transform.localPosition = new Vector3(0f, 0f, -2.5f);
            // The dock component is built first because the construction system below is handed it
            // as loadingDockTransform.
            ConstructionLoadingDock loadingDock = Add<ConstructionLoadingDock>(dock, ("boxCollider", dockArea), ("partLoadingArea", partArea));
            GameObject constructionObject = Make("ConstructionSystemManager");
            constructionObject.AddComponent<NetworkIdentity>();
            constructionObject.AddComponent<ConstructionSystemInventory>();
            // Make any growbed kit in the catalogue. The clone part is the piece the player
            // carries; the catalogue and clone part are built fresh here rather than shared.
            ConstructionSystemManager constructionSystem = Add<ConstructionSystemManager>(constructionObject,
                ("databaseConstructionItem", databaseConstructionItem()),
                ("clonePartPrefab", clonePartPrefab()),
                ("loadingDockTransform", loadingDock));

            // Boxes and nutrients: managers, deploy points (the delivery package area).
            GameObject boxManagerObject = Make("BoxManager");
            boxManagerObject.AddComponent<NetworkIdentity>();
            BoxManager boxManager = Add<BoxManager>(boxManagerObject, ("databaseBox", boxes));
            // These references are stored on the scene so the scene's other builders can reach the
            // same box manager and databases.
            scene.boxManager = boxManager;
            scene.databaseCommodity = commodities;
            scene.databaseBox = boxes;
            // Each DeployPoint is a root with evenly spaced children (see deployPoint). The seed
            // box points sit at x -4, -3.2, -2.4 and -1.6 on z 2.
            DeployPoint seedBoxPoints = deployPoint(world, "SeedBoxDeployPoint", new Vector3(-4f, 0f, 2f), 4);
            DeployPoint fryBoxPoints = deployPoint(world, "FryBoxDeployPoint", new Vector3(-4f, 0f, 4f), 4);
            // The container box gets two points; the others get four.
            DeployPoint containerBoxPoint = deployPoint(world, "ContainerBoxDeployPoint", new Vector3(-4f, 0f, 6f), 2);
            DeployPoint nutrientPoints = deployPoint(world, "NutrientDeployPoint", new Vector3(-4f, 0f, -2f), 4);

            GameObject nutrientManagerObject = Make("NutrientManager");
            nutrientManagerObject.AddComponent<NetworkIdentity>();
            NutrientManager nutrientManager = Add<NutrientManager>(nutrientManagerObject, ("databaseNutrient", nutrients));
            GameObject nutrientMediatorObject = Make("NutrientMediator");
            nutrientMediatorObject.AddComponent<NetworkIdentity>();
            // The mediator is handed the manager built just above and the nutrient deploy points.
            NutrientMediator nutrientMediator = Add<NutrientMediator>(nutrientMediatorObject, ("nutrientManager", nutrientManager), ("deployPoint", nutrientPoints));
            scene.nutrientMediator = nutrientMediator;

            // The analytics views and the hold progress.
            SpatialGrowbedAnalyticsView spatial = Add<SpatialGrowbedAnalyticsView>(Make("SpatialGrowbedAnalytics", scene.ui));
            GrowbedAnalyticsUIView table = Add<GrowbedAnalyticsUIView>(Make("GrowbedAnalyticsUI", scene.ui),
                ("itemPrefab", analyticsRowPrefab(commodities)));
            // emptyContainer is the child that wiring made for the table's field of that name. The
            // empty text is added inside it.
            Make("empty_txt", table.transform.Find("emptyContainer")).AddComponent<TMPro.TextMeshProUGUI>();
            // The scene's OK button closes the table (a persistent listener in Unity).
            table.transform.Find("ok_btn").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(table.hide);
            ProgressViewWithText holdProgress = Add<ProgressViewWithText>(Make("HoldProgress", scene.ui));

            GameObject mediatorObject = Make("PlayerGrowbedMediator");
            mediatorObject.AddComponent<NetworkIdentity>();
            // The player's growbed mediator receives every system built above. The commodity box
            // points are listed seed first, then fry.
            scene.playerGrowbedMediator = Add<PlayerGrowbedMediator>(mediatorObject,
                ("nutrientMediator", nutrientMediator),
                ("growbedManager", growbedManager),
                ("databaseCommodity", commodities),
                ("growbedDatabase", growbeds),
                ("constructionSystem", constructionSystem),
                ("commodityBoxDeployPoints", new List<DeployPoint> { seedBoxPoints, fryBoxPoints }),
                ("containerBoxDeployPoint", containerBoxPoint),
                ("holdProgressView", holdProgress),
                ("spatialGrowbedAnalyticsView", spatial),
                ("growbedAnalyticsUIView", table));

            // A free spot in the greenhouse to move a growbed to.
            Make("GrowbedSpot", world).transform.position = new Vector3(3f, 0f, 3f);
        }

        /// <summary>Where the story's first game lays out the store's filled harvest boxes.</summary>
        private static Transform initBoxPoint(Transform parent, string name, Vector3 position)
        {
            // The parent is set first, then the world position, so the point lands at the given
            // position whatever the parent's transform.
            GameObject point = Make(name, parent);
            point.transform.position = position;
            return point.transform;
        }

        private static BoxInfoView boxInfoViewPrefab()
        {
            // Every prefab here is built inside EngineLoop.PrefabScope and made with new
            // GameObject rather than Make.
            using (EngineLoop.PrefabScope())
            {
                // The name and icon sit in the content container, the empty text in the empty one.
                GameObject go = new GameObject("BoxInfo");
                Transform content = Make("contentContainer", go.transform).transform;
                Transform empty = Make("emptyContainer", go.transform).transform;
                // name_txt and icon_img are passed already made inside contentContainer, and
                // empty_txt inside emptyContainer. Wire fills only unset fields, so it leaves
                // these in place instead of putting fresh children directly under BoxInfo.
                return Add<BoxInfoView>(go,
                    ("contentContainer", content),
                    ("name_txt", Child(content, "name_txt", typeof(TMPro.TextMeshProUGUI))),
                    ("icon_img", Child(content, "icon_img", typeof(UnityEngine.UI.Image))),
                    ("emptyContainer", empty),
                    ("empty_txt", Child(empty, "empty_txt", typeof(TMPro.TextMeshProUGUI))));
            }
        }

        // ---- data assets ----

        private static T entry<T>(int id, params (string field, object value)[] fields) where T : ScriptableObject
        {
            T persistent = ScriptableObject.CreateInstance<T>();
            // The id is set before the other fields. Set throws ArgumentException for a field name
            // the type lacks, so a misspelled field fails while the scene is being built.
            Set(persistent, "id", id);
            foreach ((string field, object value) in fields)
            {
                Set(persistent, field, value);
            }
            return persistent;
        }

        /// <summary>
        /// Seven plants and two fish (names, prices and growth in DatabaseCommodity.tsv; bok choy and arugula
        /// fill the store's first harvest boxes). The asset's lock
        /// flag is what the demo falls back to: the three other lettuces and pangasius stay locked.
        /// </summary>
        private static DatabaseCommodity databaseCommodity()
        {
            var list = new List<CommodityPersistent>();
            (string key, bool locked)[] plants = { ("romaine-lettuce", false), ("spinach", false), ("butterhead-lettuce", true), ("iceberg-lettuce", true), ("oak-leaf-lettuce", true), ("bok-choy", false), ("arugula", false) };
            (string key, bool locked)[] fish = { ("tilapia", false), ("pangasius", true) };
            // Ids run in array order: plants 1–7 (romaine 1 … arugula 7), then fish 8 for tilapia
            // and 9 for pangasius.
            int id = 1;
            foreach ((string key, bool locked) in plants)
            {
                // Plant models are 0.3×0.4×0.3 and fish models 0.1×0.1×0.3. Each entry's model
                // serves as both its prefab and its sell prefab (see commodity).
                list.Add(commodity(id++, key, locked, ECommodityType.Plant, model("Plant_" + key, new Vector3(0.3f, 0.4f, 0.3f))));
            }
            foreach ((string key, bool locked) in fish)
            {
                list.Add(commodity(id++, key, locked, ECommodityType.Fish, model("Fish_" + key, new Vector3(0.1f, 0.1f, 0.3f))));
            }
            DatabaseCommodity db = ScriptableObject.CreateInstance<DatabaseCommodity>();
            // The entries are assigned to scriptableObjectData, the same field every database in
            // this file is filled through.
            Set(db, "scriptableObjectData", list);
            return db;
        }

        private static CommodityPersistent commodity(int id, string key, bool locked, ECommodityType type, GameObject prefab)
        {
            CommodityPersistent persistent = entry<CommodityPersistent>(id, ("key", key), ("locked", locked), ("commodityType", type), ("prefab", prefab), ("prefabSell", prefab));
            // Two growth phases: the seedling (where sickness can strike) up to half grown, then grown.
            System.Type phaseType = typeof(CommodityPersistent).Assembly.GetType("Aquaponics.Commodity.CommodityPhasePersistent");
            // The phase type is looked up by name in the commodity assembly, and a List of it is
            // built by reflection, so Set assigns a list of the field's element type.
            var phases = (System.Collections.IList)System.Activator.CreateInstance(typeof(List<>).MakeGenericType(phaseType));
            // The tuple goes max → growthPercentMax, min → scaleMin and scale → scaleMax. The
            // first phase scales 0.3–0.6 up to growth 0.5, and the second starts at 0.6, so the
            // scale continues without a jump. Its bound 1.01 is above a full growth of 1.
            foreach ((float max, float min, float scale) in new[] { (0.5f, 0.3f, 0.6f), (1.01f, 0.6f, 1f) })
            {
                // The true argument lets Activator use a non-public parameterless constructor.
                object phase = System.Activator.CreateInstance(phaseType, true);
                Set(phase, "prefab", prefab);
                Set(phase, "growthPercentMax", max);
                Set(phase, "scaleMin", min);
                Set(phase, "scaleMax", scale);
                phases.Add(phase);
            }
            Set(persistent, "commodityPhases", phases);
            return persistent;
        }

        private static DatabaseAquaponicsGrowbed databaseGrowbed()
        {
            DatabaseAquaponicsGrowbed db = ScriptableObject.CreateInstance<DatabaseAquaponicsGrowbed>();
            // Two growbeds: id 1 is unlocked with 4 plant slots, and id 2 is locked with 8.
            Set(db, "scriptableObjectData", new List<AquaponicsGrowbedPersistent>
            {
                entry<AquaponicsGrowbedPersistent>(1, ("key", "growbed-small"), ("locked", false), ("prefab", growbedModel(4))),
                entry<AquaponicsGrowbedPersistent>(2, ("key", "growbed-large"), ("locked", true), ("prefab", growbedModel(8)))
            });
            return db;
        }

        private static DatabaseConstructionItem databaseConstructionItem()
        {
            DatabaseConstructionItem db = ScriptableObject.CreateInstance<DatabaseConstructionItem>();
            // Catalogue entries 1 and 2 map to kit prefabs GrowbedKit1 and GrowbedKit2; both kits
            // are built alike (see kitPrefab).
            Set(db, "scriptableObjectData", new List<ConstructionItemPersistent>
            {
                entry<ConstructionItemPersistent>(1, ("itemName", "Small Growbed"), ("prefab", kitPrefab("GrowbedKit1"))),
                entry<ConstructionItemPersistent>(2, ("itemName", "Large Growbed"), ("prefab", kitPrefab("GrowbedKit2")))
            });
            return db;
        }

        /// <summary>Seed box (plant), fry box (fish), harvest box, container box.</summary>
        private static DatabaseBox databaseBox(DatabaseCommodity commodities)
        {
            DatabaseBox db = ScriptableObject.CreateInstance<DatabaseBox>();
            // One carry-point model is shared by all four box entries.
            GameObject carryPoint = model("BoxCarryPoint", Vector3.one);
            // Seed and fry boxes share EBoxType.Seed and differ only in commodityType, Plant or
            // Fish. Only these two get BoxSeedObject prefabs. Capacity 8 matches the eight slots
            // every box prefab has.
            Set(db, "scriptableObjectData", new List<BoxPersistent>
            {
                entry<BoxPersistent>(1, ("key", "box-seed"), ("boxName", "Seed Box"), ("boxType", EBoxType.Seed), ("commodityType", ECommodityType.Plant), ("capacity", 8), ("handCarryPoint", Aquaponics.Character.EEquipmentPoint.RightHand), ("carryAnimation", Aquaponics.Character.EAnimationParameter.CarryTwoHand), ("prefabCarryPoint", carryPoint), ("prefab", boxPrefab("SeedBox", commodities, true))),
                entry<BoxPersistent>(2, ("key", "box-fry"), ("boxName", "Fry Box"), ("boxType", EBoxType.Seed), ("commodityType", ECommodityType.Fish), ("capacity", 8), ("handCarryPoint", Aquaponics.Character.EEquipmentPoint.RightHand), ("carryAnimation", Aquaponics.Character.EAnimationParameter.CarryTwoHand), ("prefabCarryPoint", carryPoint), ("prefab", boxPrefab("FryBox", commodities, true))),
                entry<BoxPersistent>(3, ("key", "box-harvest"), ("boxName", "Harvest Box"), ("boxType", EBoxType.Harvest), ("commodityType", ECommodityType.None), ("capacity", 8), ("handCarryPoint", Aquaponics.Character.EEquipmentPoint.RightHand), ("carryAnimation", Aquaponics.Character.EAnimationParameter.CarryTwoHand), ("prefabCarryPoint", carryPoint), ("prefab", boxPrefab("HarvestBox", commodities, false))),
                entry<BoxPersistent>(4, ("key", "box-container"), ("boxName", "Container Box"), ("boxType", EBoxType.Container), ("commodityType", ECommodityType.None), ("capacity", 8), ("handCarryPoint", Aquaponics.Character.EEquipmentPoint.RightHand), ("carryAnimation", Aquaponics.Character.EAnimationParameter.CarryTwoHand), ("prefabCarryPoint", carryPoint), ("prefab", boxPrefab("ContainerBox", commodities, false)))
            });
            return db;
        }

        private static DatabaseNutrient databaseNutrient()
        {
            DatabaseNutrient db = ScriptableObject.CreateInstance<DatabaseNutrient>();
            // nutrientPrefab is handed db while its list is still unset. The prefab keeps the
            // reference, so it sees the entry once Set fills the list.
            Set(db, "scriptableObjectData", new List<NutrientPersistent>
            {
                entry<NutrientPersistent>(1, ("key", "nutrient-basic"), ("locked", false), ("prefab", nutrientPrefab(db)), ("prefabTakePoint", model("NutrientTakePoint", Vector3.one)), ("prefabNutrientItem", model("NutrientItem", new Vector3(0.1f, 0.2f, 0.1f))))
            });
            return db;
        }

        // ---- prefabs ----

        /// <summary>A blank model: a MeshFilter whose unit mesh, scaled, is what the casts hit.</summary>
        private static GameObject model(string name, Vector3 size)
        {
            using (EngineLoop.PrefabScope())
            {
                GameObject go = new GameObject(name);
                // m_Mesh is MeshFilter's field, given a fresh Mesh by reflection.
                Set(go.AddComponent<MeshFilter>(), "m_Mesh", new Mesh());
                go.AddComponent<MeshRenderer>();
                // Outline goes on these standalone models only; the parts made by modelChild have
                // none.
                go.AddComponent<Outline>();
                // The scale is the model's size, e.g. (0.3,0.4,0.3) for a plant.
                go.transform.localScale = size;
                return go;
            }
        }

        /// <summary>
        /// No PrefabScope of its own: this is called only inside the prefab builders' scopes, and
        /// SetParent with false keeps the local position and scale set here.
        /// </summary>
        private static GameObject modelChild(string name, Transform parent, Vector3 position, Vector3 size)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = position;
            go.transform.localScale = size;
            Set(go.AddComponent<MeshFilter>(), "m_Mesh", new Mesh());
            go.AddComponent<MeshRenderer>();
            return go;
        }

        /// <summary>The networked growbed: the item, its sandbox item (moving it) and a placeholder child.</summary>
        private static InteractableGrowbedItem interactableGrowbedPrefab(DatabaseAquaponicsGrowbed growbeds, DatabaseCommodity commodities)
        {
            GameObject commodity;
            // The commodity prefab is built in its own scope before the growbed and handed to it
            // as interactableCommodityPrefab.
            using (EngineLoop.PrefabScope())
            {
                commodity = new GameObject("InteractableCommodity");
                GameObject health = new GameObject("HealthProgress");
                health.transform.SetParent(commodity.transform, false);
                // SpecialParticle is not parented under the commodity; it is a separate object
                // passed as prefabParticleSpecial.
                GameObject special = new GameObject("SpecialParticle");
                // The ProgressView sits on the HealthProgress child, and its component is what
                // healthProgress points to.
                Add<InteractableCommodity>(commodity, ("healthProgress", Add<ProgressView>(health)), ("prefabParticleSpecial", special));
            }
            using (EngineLoop.PrefabScope())
            {
                GameObject go = new GameObject("Growbed");
                go.layer = ITEM_LAYER;
                go.AddComponent<NetworkIdentity>();
                new GameObject("Placeholder").transform.SetParent(go.transform, false);
                // The Placeholder is the root's only child at this point, so GetChild(0) is the
                // Placeholder.
                go.transform.GetChild(0).gameObject.SetActive(false);
                // The sandbox item is added before the clone strategy and the growbed item, so it
                // can be passed as sandboxItem.
                SandboxItem sandboxItem = Add<SandboxItem>(go);
                Add<HFSCloneObjectStrategy>(go, ("groundLayer", (LayerMask)(1 << GROUND_LAYER)));
                return Add<InteractableGrowbedItem>(go,
                    ("databaseAquaponicsGrowbed", growbeds),
                    ("sandboxItem", sandboxItem),
                    ("databaseCommodity", commodities),
                    ("interactableCommodityPrefab", commodity));
            }
        }

        /// <summary>A growbed model: a bed of plant slots in a row and a fish tank with its flock.</summary>
        private static GameObject growbedModel(int plantSlots)
        {
            using (EngineLoop.PrefabScope())
            {
                GameObject go = new GameObject("GrowbedModel");
                go.layer = ITEM_LAYER;
                // The bed is plantSlots × 0.5 wide, 1 tall and centred 0.5 up, so its top is at
                // 1.0. Four slots give a 2-unit bed; eight give 4.
                modelChild("Bed", go.transform, new Vector3(0f, 0.5f, 0f), new Vector3(plantSlots * 0.5f, 1f, 1f));
                GameObject plants = new GameObject("PlantStorage");
                plants.transform.SetParent(go.transform, false);
                var containers = new List<Transform>();
                for (int i = 0; i < plantSlots; i++)
                {
                    GameObject slot = new GameObject("PlantSlot" + (i + 1));
                    slot.transform.SetParent(plants.transform, false);
                    // Slots are 0.5 apart and centred on the bed. With 4 slots, x is -0.75, -0.25,
                    // 0.25 and 0.75. They sit at y 1.05, just above the bed's top.
                    slot.transform.localPosition = new Vector3((i - (plantSlots - 1) / 2f) * 0.5f, 1.05f, 0.25f);
                    Add<BoxCollider>(slot, ("m_Size", new Vector3(0.4f, 0.1f, 0.4f)));
                    containers.Add(slot.transform);
                }
                // The plant storage's containers are the slot transforms in left-to-right order.
                AquaponicsPlantStorage plantStorage = Add<AquaponicsPlantStorage>(plants, ("containers", containers));

                GameObject tank = new GameObject("FishStorage");
                tank.transform.SetParent(go.transform, false);
                GameObject water = new GameObject("FishTank");
                water.transform.SetParent(tank.transform, false);
                water.transform.localPosition = new Vector3(0f, 1.05f, -0.3f);
                // The tank collider is plantSlots × 0.4 wide, 1.6 for four slots, at the same
                // height as the plant slots.
                Add<BoxCollider>(water, ("m_Size", new Vector3(plantSlots * 0.4f, 0.1f, 0.3f)));
                // The flock is configured on a parentless object and moved under FishStorage
                // afterwards.
                FlockManager flock = Add<FlockManager>(new GameObject("Flock"), ("flockUnitPrefab", flockUnitPrefab()), ("swimLimits", new Vector3(0.8f, 0.2f, 0.2f)),
                    ("minSpeed", 0.2f), ("maxSpeed", 0.5f), ("neighbourDistance", 0.5f), ("rotationSpeedBoundary", 2f), ("distanceObstacle", 0.2f), ("rotationSpeedObstacle", 2f));
                flock.transform.SetParent(tank.transform, false);
                flock.transform.localPosition = new Vector3(0f, 0.7f, -0.3f);
                // The fish storage has one container (the tank) and holds at most 6 fish, whatever
                // the bed's size.
                AquaponicsFishStorage fishStorage = Add<AquaponicsFishStorage>(tank,
                    ("containers", new List<Transform> { water.transform }), ("maxFishStorage", 6), ("flockManager", flock));
                // The growbed item on the root links the plant and fish storages built above.
                Add<AquaponicsGrowbedItem>(go, ("plantStorage", plantStorage), ("fishStorage", fishStorage));
                return go;
            }
        }

        private static FlockUnit flockUnitPrefab()
        {
            using (EngineLoop.PrefabScope())
            {
                return Add<FlockUnit>(new GameObject("FlockUnit"));
            }
        }

        /// <summary>A growbed kit: three parts attached in a row onto the frame.</summary>
        private static GameObject kitPrefab(string name)
        {
            using (EngineLoop.PrefabScope())
            {
                GameObject go = new GameObject(name);
                go.AddComponent<NetworkIdentity>();
                // The kit's space, found by the loading dock's overlap check ("Ignore Raycast": the aim casts pass through).
                go.layer = 2;
                // The kit's box, 2×1.2×1 and centred 0.6 up, encloses all three stacked parts.
                Add<BoxCollider>(go, ("m_Size", new Vector3(2f, 1.2f, 1f)), ("m_Center", new Vector3(0f, 0.6f, 0f)));
                GameObject deploy = new GameObject("PartDeployPoint");
                deploy.transform.SetParent(go.transform, false);
                // The deploy point is 2.5 behind the kit, the same offset the dock gives its
                // PartLoadingArea.
                deploy.transform.localPosition = new Vector3(0f, 0f, -2.5f);
                var parts = new List<ConstructionPart>();
                string[] names = { "Frame", "Bed", "Tank" };
                for (int i = 0; i < names.Length; i++)
                {
                    // Parts are 0.3 tall, with centres at 0.3, 0.6 and 0.9. The Frame spans
                    // 0.15–0.45, the Bed 0.45–0.75 and the Tank 0.75–1.05, so each rests on the
                    // one below.
                    GameObject part = modelChild("Part" + names[i], go.transform, new Vector3(0f, 0.3f + i * 0.3f, 0f), new Vector3(2f, 0.3f, 1f));
                    // On the ground layer: the carried part is placed by casts against its silhouette (a copy).
                    part.layer = GROUND_LAYER;
                    parts.Add(part.AddComponent<ConstructionPart>());
                }
                // linearParts keeps the order Frame, Bed, Tank. The steps list is empty.
                Add<LinearConstructionItem>(go, ("deployPoint", deploy.transform), ("linearParts", parts), ("steps", new List<ConstructionStepPersistent>()));
                return go;
            }
        }

        /// <summary>The part the player carries to its silhouette: a sandbox item placed by the construction strategy.</summary>
        private static GameObject clonePartPrefab()
        {
            using (EngineLoop.PrefabScope())
            {
                GameObject go = new GameObject("ClonePart");
                go.layer = ITEM_LAYER;
                go.AddComponent<NetworkIdentity>();
                Add<ConstructionCloneObjectStrategy>(go, ("groundLayer", (LayerMask)(1 << GROUND_LAYER)));
                // The clone strategy gets the ground layer mask, the same single-layer mask the
                // growbed's strategy uses.
                Add<SandboxItem>(go);
                return go;
            }
        }

        private static GameObject boxPrefab(string name, DatabaseCommodity commodities, bool seed)
        {
            using (EngineLoop.PrefabScope())
            {
                GameObject go = new GameObject(name);
                go.layer = ITEM_LAYER;
                go.AddComponent<NetworkIdentity>();
                // The box model is 0.6×0.3×0.4, centred 0.15 up, so its bottom is at 0 and its top
                // at 0.3.
                modelChild("Model", go.transform, new Vector3(0f, 0.15f, 0f), new Vector3(0.6f, 0.3f, 0.4f));
                GameObject plantContainer = new GameObject("PlantContainer");
                plantContainer.transform.SetParent(go.transform, false);
                var containers = new List<Transform>();
                for (int i = 0; i < 8; i++)
                {
                    GameObject slot = new GameObject("Slot" + (i + 1));
                    slot.transform.SetParent(plantContainer.transform, false);
                    // Eight slots in two rows of four. x = (i%4 - 1.5) × 0.12 gives -0.18, -0.06,
                    // 0.06 and 0.18. Integer i/4 is 0 then 1, so z is -0.075 for slots 1–4 and
                    // 0.075 for slots 5–8.
                    slot.transform.localPosition = new Vector3((i % 4 - 1.5f) * 0.12f, 0.3f, (i / 4 - 0.5f) * 0.15f);
                    containers.Add(slot.transform);
                }
                Add<PlantSellStorage>(plantContainer, ("containers", containers));
                GameObject fishContainer = new GameObject("FishContainer");
                fishContainer.transform.SetParent(go.transform, false);
                // One fake unit object is shared as flockUnitPrefab by all eight fake flocks.
                FakeFlockUnit fakeUnit = Add<FakeFlockUnit>(new GameObject("FakeFlockUnit"));
                for (int i = 0; i < 8; i++)
                {
                    Add<FakeFlockManager>(new GameObject("FakeFlock" + (i + 1)), ("flockUnitPrefab", fakeUnit)).transform.SetParent(fishContainer.transform, false);
                }
                Add<FishSellStorage>(fishContainer);
                // The holdable child copies the model's box on the item layer, so casts that reach
                // the box reach its HoldInteractableObject.
                GameObject hold = new GameObject("Interactable");
                hold.transform.SetParent(go.transform, false);
                hold.layer = ITEM_LAYER;
                Add<BoxCollider>(hold, ("m_Size", new Vector3(0.6f, 0.3f, 0.4f)), ("m_Center", new Vector3(0f, 0.15f, 0f)));
                hold.AddComponent<Aquaponics.InteractableSystem.HoldInteractableObject>();
                // Only seed and fry boxes get BoxSeedObject with the commodity database. Harvest
                // and container boxes get a plain BoxObject.
                if (seed)
                {
                    Add<BoxSeedObject>(go, ("databaseCommodity", commodities));
                }
                else
                {
                    Add<BoxObject>(go);
                }
                // Every box, whatever its type, gets the commodity synchronizer.
                Add<Aquaponics.Market.CommoditySynchronizer.BoxCommoditySynchronizer>(go, ("databaseCommodity", commodities));
                return go;
            }
        }

        private static GameObject nutrientPrefab(DatabaseNutrient nutrients)
        {
            using (EngineLoop.PrefabScope())
            {
                GameObject go = new GameObject("Nutrient");
                go.layer = ITEM_LAYER;
                go.AddComponent<NetworkIdentity>();
                Add<BoxCollider>(go, ("m_Size", new Vector3(0.3f, 0.4f, 0.3f)), ("m_Center", new Vector3(0f, 0.2f, 0f)));
                GameObject container = new GameObject("NutrientContainer");
                container.transform.SetParent(go.transform, false);
                // The random area picker is added first so the storage can be handed it.
                RandomAreaPicker area = container.AddComponent<RandomAreaPicker>();
                NutrientSellStorage storage = Add<NutrientSellStorage>(container, ("randomAreaPicker", area));
                NutrientSynchronizer synchronizer = Add<NutrientSynchronizer>(go, ("databaseNutrient", nutrients));
                go.AddComponent<Aquaponics.InteractableSystem.InteractableObject>();
                // NutrientObject links the synchronizer and the storage; the InteractableObject
                // sits beside it on the root.
                Add<NutrientObject>(go, ("synchronizer", synchronizer), ("nutrientStorage", storage));
                return go;
            }
        }

        private static GrowbedAnalyticsUIItem analyticsRowPrefab(DatabaseCommodity commodities)
        {
            using (EngineLoop.PrefabScope())
            {
                // Add wires the row's unset UI fields into children named after them, so each
                // instantiated row carries its own texts.
                return Add<GrowbedAnalyticsUIItem>(new GameObject("AnalyticsRow"), ("databaseCommodity", commodities));
            }
        }

        private static DeployPoint deployPoint(Transform parent, string name, Vector3 position, int count)
        {
            GameObject go = Make(name, parent);
            go.transform.position = position;
            var points = new List<Transform>();
            for (int i = 0; i < count; i++)
            {
                GameObject point = Make(name + "_" + (i + 1), go.transform);
                // The children are 0.8 apart along the root's local x, starting at the root. Four
                // points give x 0, 0.8, 1.6 and 2.4, named NAME_1 to NAME_4.
                point.transform.localPosition = new Vector3(i * 0.8f, 0f, 0f);
                points.Add(point.transform);
            }
            return Add<DeployPoint>(go, ("deployPoints", points));
        }
    }
}
