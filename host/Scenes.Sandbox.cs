// The sandbox test scene of Sandbox/DataRelation/Main.cs ("Main"): Main's texts, the network manager and the
// sandbox player, the glass house (growbeds through GlassHouseManager, the debug deploy keys of
// GameplayManager), the box, the co-op weapons and an enemy, the transient transfer test, the feedback
// form, a label facing the camera, and the developer tools (dev console, screenshots, profiler). "MainOld"
// is the same scene with the earlier glass house (Old/OnlineItemManager + ItemRegistrar) in place of the
// new one: both answer the same item keys, so one scene holds one of them. Start: --scene Main.
// Also here: the screen fader, a shared view that the gameplay scene holds for its respawn.
using System.Collections.Generic;
using Aquaponics.FirstPersonSandbox;
using kcp2k;
using Mirror;
using QFSW.QC;
using Quantum.Seed.Modules.BlinkingCanvas;
using Quantum.Seed.Modules.CoopHunting;
using Quantum.Seed.Modules.FSandbox;
using Quantum.Seed.Modules.Multiplayer;
using Quantum.Seed.Modules.Player;
using Quantum.Seed.Modules.ScreenFaders;
using RENNOVIA.DevMode;
using RENNOVIA.Profiler;
using RENNOVIA.Screenshot;
using Sandbox;
using Sandbox.DataRelation;
using Sandbox.DataRelation.Boxes;
using Sandbox.DataRelation.CoopKilling;
using Sandbox.DataRelation.CoopKilling.Data;
using Sandbox.DataRelation.Data;
using Sandbox.DataRelation.Feedback;
using Sandbox.DataRelation.Old;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using static Host.SceneKit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The sandbox test scene (Sandbox/DataRelation/Main.cs).</summary>
        public const string SANDBOX = "Main";

        /// <summary>The sandbox test scene with the earlier glass house (Sandbox/DataRelation/Old).</summary>
        public const string SANDBOX_OLD = "MainOld";

        private static void sandbox()
        {
            Transform root = sandboxBase();
            GrowbedDatabase growbeds = growbedDatabase("Growbed", 2);
            RandomAreaPicker area = areaPicker("GrowbedArea", root, new Vector3(0f, 0f, 10f), new Vector3(8f, 0f, 3f));

            GameObject boxes = Make("Boxes");
            boxes.AddComponent<NetworkIdentity>();
            Add<BoxInventory>(boxes, ("boxPrefab", boxPrefab()));
            BoxManager boxManager = Add<BoxManager>(boxes);

            GameObject glassHouse = Make("GlassHouse");
            glassHouse.AddComponent<NetworkIdentity>();
            Add<GlassHouseManager>(glassHouse, ("growbedDatabase", growbeds), ("randomAreaPicker", area), ("boxManager", boxManager));
            GlassHouseInventory inventory = Add<GlassHouseInventory>(glassHouse);
            Add<GrowbedDeployer>(glassHouse);

            GameObject gameplay = Make("GameplayManager");
            gameplay.AddComponent<NetworkIdentity>();
            Add<GameplayManager>(gameplay, ("glassHouseInventory", inventory), ("growbedDatabase", growbeds));

            GameObject transfer = Make("TransientTransferTest");
            transfer.transform.position = new Vector3(-6f, 0.5f, 0f);
            transfer.AddComponent<NetworkIdentity>();
            transfer.AddComponent<MeshRenderer>();
            Add<TransientTransferTest>(transfer);
            Activate(root.gameObject);
        }

        private static void sandboxOld()
        {
            Transform root = sandboxBase();
            GameObject old = Make("OldItemManager");
            old.AddComponent<NetworkIdentity>();
            ItemRegistrar registrar = Add<ItemRegistrar>(old);
            Add<OnlineItemManager>(old,
                ("itemsDatabase", growbedDatabase("OldGrowbed", 2)),
                ("itemRegistrar", registrar),
                ("randomAreaPicker", areaPicker("GrowbedArea", root, new Vector3(0f, 0f, 10f), new Vector3(8f, 0f, 3f))));
            Activate(root.gameObject);
        }

        /// <summary>What both sandbox scenes hold; the network manager is active, the scene root not yet.</summary>
        private static Transform sandboxBase()
        {
            GameObject root = Make("Sandbox");
            Add<EventSystem>(root);
            ground(root.transform);
            GameObject cameraObject = Make("Main Camera", root.transform);
            cameraObject.tag = "MainCamera";
            cameraObject.AddComponent<Camera>();
            Make("StartPosition", root.transform).AddComponent<NetworkStartPosition>();

            // Main.Awake hooks the network manager, so it is awake first.
            GameObject network = Make("NetworkManager");
            KcpTransport transport = network.AddComponent<KcpTransport>();
            Add<BasicQuantumNetworkManager>(network, ("playerPrefab", sandboxPlayer()), ("transport", transport));
            Activate(network);

            GameObject ui = Make("SandboxUI", root.transform);
            ui.AddComponent<Canvas>();
            Add<Main>(ui);
            GameObject blinking = Make("Recording", ui.transform);
            Add<BlinkingCanvas>(blinking, ("intervalInSeconds", 0.5f), ("canvasGroup", blinking.AddComponent<CanvasGroup>()));
            Make("Label", blinking.transform).AddComponent<TextMeshProUGUI>().text = "REC";
            Add<FeedbackHandler>(Make("Feedback", ui.transform)).gameObject.AddComponent<Canvas>();

            // The developer tools: console (F2+F3), screenshots (F7, F8), profiler stats (hidden).
            GameObject devMode = Make("DevMode", root.transform);
            devMode.AddComponent<QuantumConsole>();
            devMode.AddComponent<DevModeManager>();
            // The machine's Pictures folder, where the screenshots go, is the data folder's "Pictures".
            string pictures = System.IO.Path.Combine(Application.persistentDataPath, "Pictures");
            System.IO.Directory.CreateDirectory(pictures);
            System.Environment.SetEnvironmentVariable("XDG_PICTURES_DIR", System.IO.Path.GetFullPath(pictures));
            GameObject screenshots = Make("Screenshots");
            screenshots.AddComponent<ScreenshotManager>();
            screenshots.AddComponent<ScreenshotManagerDDOL>();
            Activate(screenshots);
            GameObject profiler = Make("Profiler", root.transform);
            Add<ProfilerRecorderManager>(Make("ProfilerRecorder", profiler.transform)).gameObject.AddComponent<Canvas>();
            profiler.AddComponent<ProfilerControl>();

            weapons(root.transform);
            enemy();
            return root.transform;
        }

        /// <summary>The sandbox player: body, camera point, online data, pick-up, edit mode, info texts, weapons.</summary>
        private static GameObject sandboxPlayer()
        {
            InputActionMap editMode = new InputActionMap("EditMode");
            InputActionMap weapon = new InputActionMap("Weapon");
            using (EngineLoop.PrefabScope())
            {
                GameObject player = new GameObject("Player");
                player.tag = "Player";
                player.AddComponent<NetworkIdentity>();
                Add<BoxCollider>(player, ("m_Size", new Vector3(0.6f, 1.8f, 0.6f)), ("m_Center", new Vector3(0f, 0.9f, 0f)));
                Transform head = Make("CameraPoint", player.transform).transform;
                head.localPosition = new Vector3(0f, 1.6f, 0f);
                Add<OnlineThirdPersonControllerLogic>(player, ("firstPersonCameraTransform", head));
                Add<OnlinePlayerLogic>(player);
                Add<SandboxItemInteraction>(player,
                    ("groundLayer", (LayerMask)(1 << GROUND_LAYER)),
                    ("itemLayer", (LayerMask)(1 << ITEM_LAYER)),
                    ("pickupRange", 3f),
                    ("raycastDropPositionInputAction", InputManager.Player.RaycastDropPosition));
                Add<EditModeInteraction>(player,
                    ("itemLayer", (LayerMask)(1 << ITEM_LAYER)),
                    ("changeColorInputAction", editMode.AddAction("ChangeColor")),
                    ("transferFishInputAction", editMode.AddAction("TransferFish")),
                    ("transferPlantInputAction", editMode.AddAction("TransferPlant")));
                Add<PlayerInfoMessage>(player);
                Add<WeaponInteraction>(player, ("triggerAction", weapon.AddAction("Fire")));
                Add<PlayerBag>(player);
                return player;
            }
        }

        /// <summary>Growbed entries with ids 1..count, each with a prefab of its own name.</summary>
        private static GrowbedDatabase growbedDatabase(string _name, int _count)
        {
            var entries = new List<GrowbedPersistent>();
            for (int id = 1; id <= _count; id++)
            {
                GrowbedPersistent entry = ScriptableObject.CreateInstance<GrowbedPersistent>();
                Set(entry, "id", id);
                Set(entry, "name", _name + " " + id);
                Set(entry, "prefab", growbedPrefab(_name + id));
                entries.Add(entry);
            }
            GrowbedDatabase database = ScriptableObject.CreateInstance<GrowbedDatabase>();
            Set(database, "scriptableObjectData", entries);
            return database;
        }

        /// <summary>A growbed on the item layer that edit mode can lock, with its labels on a world canvas.</summary>
        private static DeployableItem growbedPrefab(string _name)
        {
            using (EngineLoop.PrefabScope())
            {
                GameObject bed = new GameObject(_name);
                bed.layer = ITEM_LAYER;
                bed.AddComponent<NetworkIdentity>();
                bed.AddComponent<Canvas>();
                bed.AddComponent<MeshRenderer>();
                Add<BoxCollider>(bed, ("m_Size", new Vector3(2f, 1f, 1f)), ("m_Center", new Vector3(0f, 0.5f, 0f)));
                Add<SandboxItemLogic>(bed);
                return Add<DeployableItem>(bed);
            }
        }

        private static InteractableBox boxPrefab()
        {
            using (EngineLoop.PrefabScope())
            {
                GameObject box = new GameObject("InteractableBox");
                box.AddComponent<NetworkIdentity>();
                box.AddComponent<Canvas>();
                return Add<InteractableBox>(box);
            }
        }

        private static RandomAreaPicker areaPicker(string _name, Transform _parent, Vector3 _center, Vector3 _size)
        {
            GameObject area = Make(_name, _parent);
            area.transform.position = _center;
            return Add<RandomAreaPicker>(area, ("areaSize", _size));
        }

        /// <summary>The weapon manager: 10 random guns and spears in the weapon area.</summary>
        private static void weapons(Transform _root)
        {
            var entries = new List<WeaponPersistent>
            {
                weaponEntry(1, "Gun", gunPrefab()),
                weaponEntry(2, "Spear", spearPrefab())
            };
            WeaponDatabase database = ScriptableObject.CreateInstance<WeaponDatabase>();
            Set(database, "scriptableObjectData", entries);
            GameObject manager = Make("WeaponManager");
            manager.AddComponent<NetworkIdentity>();
            Add<WeaponManager>(manager,
                ("randomAreaPicker", areaPicker("WeaponArea", _root, new Vector3(0f, 0f, -4f), new Vector3(4f, 0f, 1f))),
                ("weaponDatabase", database));
            // A spot on the ground to drop a weapon at.
            Make("DropSpot", _root).transform.position = new Vector3(-2f, 0f, -1f);
        }

        private static WeaponPersistent weaponEntry(int _id, string _name, GameObject _prefab)
        {
            WeaponPersistent entry = new WeaponPersistent();
            Set(entry, "id", _id);
            Set(entry, "name", _name);
            Set(entry, "weapon_prefab", _prefab);
            return entry;
        }

        /// <summary>A weapon lying on the item layer, picked up and dropped by the weapon strategy.</summary>
        private static GameObject weaponBase(string _name)
        {
            GameObject weapon = new GameObject(_name);
            weapon.layer = ITEM_LAYER;
            weapon.AddComponent<NetworkIdentity>();
            Add<BoxCollider>(weapon, ("m_Size", new Vector3(0.3f, 0.3f, 1f)), ("m_Center", new Vector3(0f, 0.15f, 0f)));
            Add<SandboxItemLogic>(weapon);
            Add<PickupWeaponStrategy>(weapon);
            return weapon;
        }

        private static GameObject gunPrefab()
        {
            using (EngineLoop.PrefabScope())
            {
                GameObject bullet = new GameObject("Bullet");
                bullet.AddComponent<NetworkIdentity>();
                bullet.AddComponent<Rigidbody>();
                Add<BoxCollider>(bullet, ("m_Size", new Vector3(0.1f, 0.1f, 0.3f)));
                Add<DamageDealerTrigger>(bullet, ("damage", 10f));
                // 500 a step of force: 10 m/s, so a shot crosses the few metres to the enemy.
                Projectile projectile = Add<Bullet>(bullet, ("bulletSpeed", 500));
                GameObject gun = weaponBase("Gun");
                Add<Gun>(gun, ("projectilePrefab", projectile));
                return gun;
            }
        }

        private static GameObject spearPrefab()
        {
            using (EngineLoop.PrefabScope())
            {
                GameObject spear = weaponBase("Spear");
                GameObject tip = Make("Tip", spear.transform);
                Add<BoxCollider>(tip, ("m_Size", new Vector3(0.2f, 0.2f, 2f)), ("m_Center", new Vector3(0f, 0f, 1f)));
                Add<DamageDealerTrigger>(tip, ("damage", 25f));
                Add<Spear>(spear);
                return spear;
            }
        }

        /// <summary>
        /// The screen fader the gameplay scene's respawn fades with (a shared view, kept across scenes): its
        /// black group starts hidden.
        /// </summary>
        private static void screenFader()
        {
            GameObject fader = Make("ScreenFader");
            fader.AddComponent<Canvas>();
            Add<ScreenFader>(fader);
            CanvasGroup group = fader.transform.Find("faderCanvasGroup").GetComponent<CanvasGroup>();
            group.alpha = 0f;
            group.gameObject.SetActive(false);
            Activate(fader);
        }

        /// <summary>The enemy ahead of the weapon area, its HP on a label that faces the camera.</summary>
        private static void enemy()
        {
            GameObject enemy = Make("Enemy");
            enemy.transform.position = new Vector3(0f, 1f, 3f);
            enemy.AddComponent<NetworkIdentity>();
            Add<BoxCollider>(enemy, ("m_Size", new Vector3(8f, 2f, 1f)));
            GameObject label = Make("EnemyLabel", enemy.transform);
            label.transform.localPosition = new Vector3(0f, 1.5f, 0f);
            label.AddComponent<Canvas>();
            label.AddComponent<FaceTowardCamera>();
            TMP_Text hp = label.AddComponent<TextMeshProUGUI>();
            Add<Enemy>(enemy, ("hpText", hp));
        }
    }
}
