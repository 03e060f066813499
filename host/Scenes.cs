// One builder per scene name that the game loads: each creates that scene's objects with the project's
// components and sets their fields, as the scene file would. Art is blank; only what the jobs use.
// The gameplay scene's areas (growing, store, story, staff) add their objects in their own files.
using System.Collections.Generic;
using Aquaponics.CameraControl.CCTV;
using Aquaponics.CameraControl.FlyCamera;
using Aquaponics.Character;
using Cinemachine;
using Aquaponics.FirstPersonSandbox;
using Aquaponics.HFSPlayerDataMediator;
using Aquaponics.InteractableSystem;
using Aquaponics.Loading;
using Aquaponics.Multiplayer;
using Aquaponics.PauseMenu.Scripts;
using Aquaponics.Player;
using Aquaponics.Reticle;
using Aquaponics.SaveLoad;
using Aquaponics.Scene;
using Aquaponics.SplashScreen;
using Aquaponics.Tablet;
using Aquaponics.UI;
using Aquaponics.UI.MainMenu;
using HUD;
using kcp2k;
using Mirror;
using Quantum.Seed.Modules.FocusItemInteraction;
using Quantum.Seed.Modules.FSandbox.Strategies;
using Quantum.Seed.Modules.LoadingScreen.Data;
using Quantum.Seed.Modules.ScreenFaders;
using Quantum.UI.Confirmation;
using RENNOVIA.UI.Notification;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    /// <summary>What the gameplay scene's areas hang their objects on.</summary>
    public sealed class Gameplay
    {
        /// <summary>
        /// The gameplay root: every builder that parents objects under the world uses it. It is set
        /// before any area builder runs.
        /// </summary>
        public GameObject world;
        /// <summary>
        /// The NetworkManager object, built outside the root and activated before it at the end of
        /// gameplay().
        /// </summary>
        public GameObject network;
        /// <summary>
        /// The UI object's transform. The story builder finds the "Tablet" child under it and adds
        /// the objective HUD to it.
        /// </summary>
        public Transform ui;
        /// <summary>
        /// Holds the focus-prompt view and the tablet view.
        /// </summary>
        public UIManager uiManager;
        /// <summary>
        /// A networked object with a NetworkIdentity, not parented under the root. It holds the
        /// money view, the button view and the tablet view.
        /// </summary>
        public HFSPlayerDataMediator playerDataMediator;
        /// <summary>
        /// The same object the NetworkManager is given as its player prefab.
        /// </summary>
        public GameObject playerPrefab;
        // Growing's objects that the store's and the story's builders may wire to.
        public Aquaponics.Box.BoxManager boxManager;
        public Aquaponics.Commodity.DatabaseCommodity databaseCommodity;
        public Aquaponics.Box.Data.DatabaseBox databaseBox;
        public Aquaponics.PlayerGrowbed.PlayerGrowbedMediator playerGrowbedMediator;
        public Nutrient.Mediator.NutrientMediator nutrientMediator;
    }

    public static partial class Scenes
    {
        /// <summary>
        /// Equal to the name initLoading is registered under in register(), so loading this name
        /// builds the loading root.
        /// </summary>
        public const string FIRST = "InitLoadingScene";

        /// <summary>
        /// Maps each scene name to its builder. "TestTablet" maps to the story file's builder,
        /// which reuses tabletPanels, so the test scene gets the same tablet panels as gameplay.
        /// </summary>
        public static void register()
        {
            SceneManager.RegisterScene("InitLoadingScene", initLoading);
            SceneManager.RegisterScene("SplashScreenScene", splashScreen);
            SceneManager.RegisterScene("MainMenuScene", mainMenu);
            SceneManager.RegisterScene("LoadDataScene", loadData);
            SceneManager.RegisterScene("GameplayScene", gameplay);
            SceneManager.RegisterScene(SANDBOX, sandbox);
            SceneManager.RegisterScene(SANDBOX_OLD, sandboxOld);
            SceneManager.RegisterScene("TestTablet", testTablet);
        }

        private static void initLoading()
        {
            GameObject root = Make("Loading");
            // The loading process and its screen view share one root. Activate comes last, as in
            // every builder here, once the components and fields are set.
            Add<LoadingProcess>(root);
            Add<LoadingScreenView>(root);
            Activate(root);
        }

        private static void splashScreen()
        {
            GameObject root = Make("Splash");
            Add<IntroSplashScreen>(root, ("duration", 1f));
            Activate(root);
        }

        private static void mainMenu()
        {
            // The EventSystem lets the menu's buttons take clicks. The settings view is built
            // first because MainMenuView's settingView field is given it.
            GameObject root = Make("MainMenu");
            Add<EventSystem>(root);
            dialogs(root.transform);
            SettingView settings = settingView(root.transform);
            Add<MainMenuView>(Make("MainMenuCanvas", root.transform), ("settingView", settings)).gameObject.AddComponent<Canvas>();
            Activate(root);
        }

        private static void loadData()
        {
            GameObject root = Make("LoadData");
            // An empty database created at runtime, not a project asset, so LoadDataMain has no
            // loading images to show.
            LoadingImageDatabase images = ScriptableObject.CreateInstance<LoadingImageDatabase>();
            Add<LoadDataMain>(root, ("loadingImageDatabase", images)).gameObject.AddComponent<Canvas>();
            Activate(root);
        }

        /// <summary>The global confirmation dialog and the notifications, in every scene with a menu.</summary>
        private static void dialogs(Transform parent)
        {
            // The confirmation dialog is made with no parent and activated at once. The
            // notifications below sit under the given parent and go active with it.
            Activate(Add<GlobalConfirmationView>(Make("GlobalConfirmation")).gameObject);
            NotificationItem item;
            // The notification item is made inside a prefab scope and handed to NotificationView
            // as its item template.
            using (EngineLoop.PrefabScope())
            {
                item = Add<NotificationItem>(new GameObject("NotificationItem"));
            }
            GameObject notifications = Make("Notifications", parent);
            notifications.AddComponent<Canvas>();
            Add<NotificationView>(notifications, ("prefabNotificationItem", item));
        }

        private static SettingView settingView(Transform parent)
        {
            GameObject go = Make("Settings", parent);
            // Each of the three choices gets a container named after the SettingView field it
            // fills, so the lookups by name after the loop find them.
            foreach (string choice in new[] { "quality_sc", "fog_sc", "walkingEffect_sc" })
            {
                GameObject container = Make(choice, go.transform);
                // Three options per choice, named like "quality_sc_0" to "quality_sc_2". Each is a
                // button with a toggle child.
                for (int i = 0; i < 3; i++)
                {
                    Button option = Button(container.transform, choice + "_" + i);
                    GameObject toggle = Make("Toggle", option.transform);
                    toggle.AddComponent<Image>();
                    toggle.AddComponent<Button>();
                    toggle.AddComponent<CustomToggleButton>();
                    option.gameObject.AddComponent<RadioTextButton>();
                }
                // Added after the option buttons exist.
                container.AddComponent<SettingsChoiceContainer>();
            }
            SettingView view = Add<SettingView>(go,
                ("quality_sc", go.transform.Find("quality_sc").GetComponent<SettingsChoiceContainer>()),
                ("fog_sc", go.transform.Find("fog_sc").GetComponent<SettingsChoiceContainer>()),
                ("walkingEffect_sc", go.transform.Find("walkingEffect_sc").GetComponent<SettingsChoiceContainer>()));
            // Looked up by name after the view is added. Its range is set to 0.1 through 2.
            Slider sensitivity = go.transform.Find("cameraSensitivity_slider").GetComponent<Slider>();
            sensitivity.minValue = 0.1f;
            sensitivity.maxValue = 2f;
            return view;
        }

        /// <summary>
        /// Builds the shared objects first and records them in the Gameplay instance, then calls
        /// the area builders in the order growing, store, story, staff. The story builder's found
        /// and asset calls look up objects that growing and store made, so that order must hold.
        /// The network is activated before the root.
        /// </summary>
        private static void gameplay()
        {
            Gameplay scene = new Gameplay();
            GameObject root = Make("Gameplay");
            scene.world = root;
            Add<EventSystem>(root);
            Add<GameplaySceneStart>(root);
            // Ground under the root, on GROUND_LAYER, the layer the player's drop and placement
            // casts use.
            ground(root.transform);

            GameObject cameraObject = Make("Main Camera", root.transform);
            // The MainCamera tag lets Unity's Camera.main find this camera.
            cameraObject.tag = "MainCamera";
            cameraObject.AddComponent<Camera>();

            GameObject ui = Make("UI", root.transform);
            scene.ui = ui.transform;
            dialogs(ui.transform);
            SettingView settings = settingView(ui.transform);
            Add<PauseMenuView>(Make("PauseMenu", ui.transform), ("settingView", settings));
            GameObject focusObject = Make("FocusItemInteraction", ui.transform);
            Transform prompt = Make("interaction", focusObject.transform).transform;
            // The focus view gets the "interaction" prompt transform and a text child that Child
            // creates under it.
            FocusItemInteractionView focus = Add<FocusItemInteractionView>(focusObject, ("interaction", prompt), ("interaction_txt", Child(prompt, "interaction_txt", typeof(TMPro.TMP_Text))));
            // An empty tablet here. The story builder finds it by name under UI and adds its
            // panels.
            TabletView tablet = Add<TabletView>(Make("Tablet", ui.transform));
            scene.uiManager = Add<UIManager>(Make("UIManager", ui.transform), ("focusItemInteractionView", focus), ("tabletView", tablet));
            // The money and button views are handed to the player data mediator below.
            HUDMoneyView money = Add<HUDMoneyView>(Make("HUDMoney", ui.transform));
            HUDButtonView buttons = Add<HUDButtonView>(Make("HUDButton", ui.transform));
            Add<HUDClockView>(Make("HUDClock", ui.transform));
            Add<ReticleView>(Make("Reticle", ui.transform));

            // Built before the NetworkManager, which takes it as its playerPrefab.
            scene.playerPrefab = playerPrefab();
            GameObject network = Make("NetworkManager");
            scene.network = network;
            KcpTransport transport = network.AddComponent<KcpTransport>();
            Add<Aquaponics.Multiplayer.NetworkManager>(network, ("playerPrefab", scene.playerPrefab), ("transport", transport));
            // Mirror's spawn point, 3 units behind the origin on z.
            Make("StartPosition", root.transform).AddComponent<NetworkStartPosition>().transform.position = new Vector3(0f, 0f, -3f);

            GameObject mediator = Make("PlayerDataMediator");
            mediator.AddComponent<NetworkIdentity>();
            scene.playerDataMediator = Add<HFSPlayerDataMediator>(mediator, ("hudMoneyView", money), ("hudButtonView", buttons), ("tabletView", tablet));

            Add<FlyCameraToggle>(Make("FlyCameraToggle", root.transform));
            GameObject cctv = Make("CCTV", root.transform);
            var cameras = new List<CCTVObject>();
            // Two CCTV cameras, each with a Cinemachine virtual camera. Their list is handed to
            // CCTVManager.
            for (int i = 0; i < 2; i++)
            {
                GameObject vcam = Make("CCTVCamera" + i, cctv.transform);
                cameras.Add(Add<CCTVObject>(vcam, ("vCam", vcam.AddComponent<CinemachineVirtualCamera>())));
            }
            Add<CCTVManager>(cctv, ("cctvObjects", cameras));
            pickableItem(root.transform);
            // This order matters: later builders find the earlier builders' objects in the scene.
            buildGrowing(scene);
            buildStore(scene);
            buildStory(scene);
            buildStaff(scene);
            // Runs after the area builders and before anything is activated.
            screenFader();
            Activate(network);
            Activate(root);
        }

        static partial void buildGrowing(Gameplay scene);

        static partial void buildStore(Gameplay scene);

        /// <summary>
        /// Its body is in the story file.
        /// </summary>
        static partial void buildStory(Gameplay scene);

        static partial void buildStaff(Gameplay scene);

        /// <summary>The floor: the ground layer that drops and placements cast against.</summary>
        private static void ground(Transform parent)
        {
            GameObject ground = Make("Ground", parent);
            ground.layer = GROUND_LAYER;
            // The collider is 1 unit tall and centred at y -0.5, so its top surface sits at y 0,
            // where the player and the crate stand.
            ground.transform.position = new Vector3(0f, -0.5f, 0f);
            Add<BoxCollider>(ground, ("m_Size", new Vector3(200f, 1f, 200f)));
        }

        /// <summary>
        /// Masks built from it are 1 &lt;&lt; 6, which is 64.
        /// </summary>
        public const int GROUND_LAYER = 6;

        /// <summary>
        /// The crate's layer. Its mask is 1 &lt;&lt; 7, which is 128.
        /// </summary>
        public const int ITEM_LAYER = 7;

        /// <summary>Unity's "Ignore Raycast" layer, where the player's own body goes.</summary>
        public const int PLAYER_LAYER = 2;

        /// <summary>The local player: body, camera point, movement, aim-and-use, pick-up, character.</summary>
        private static GameObject playerPrefab()
        {
            // Everything made here is template content for the NetworkManager's player prefab.
            using (EngineLoop.PrefabScope())
            {
                GameObject player = new GameObject("Player");
                player.tag = "Player";
                // Unity's "Ignore Raycast" layer, outside the aim cast's layers: the camera sits inside the body.
                player.layer = PLAYER_LAYER;
                // The NetworkIdentity is what Mirror spawns for each player.
                player.AddComponent<NetworkIdentity>();
                // The body is 1.8 tall with its centre at 0.9, so its bottom is at y 0 on the
                // ground's top.
                Add<BoxCollider>(player, ("m_Size", new Vector3(0.6f, 1.8f, 0.6f)), ("m_Center", new Vector3(0f, 0.9f, 0f)));
                Transform head = Make("CameraPoint", player.transform).transform;
                // At 1.6 the camera point is inside the 1.8 body, which is why the player uses
                // PLAYER_LAYER.
                head.localPosition = new Vector3(0f, 1.6f, 0f);
                Add<ThirdPersonController>(player, ("firstPersonCameraTransform", head));
                Add<OnlinePlayer>(player, ("rendererHides", new Renderer[0]));
                Add<RespawnManager>(player);
                // ~(1 << 2) hits every layer except 2, so the 3-unit focus cast skips the player's
                // own body.
                Add<InteractableSystemTrigger>(player, ("focusLayer", (LayerMask)(~(1 << PLAYER_LAYER))), ("raycastDistance", 3f));
                // Drops cast against the ground (mask 64) and pick-ups against items (mask 128).
                // The drop position comes from the mouse-position action in HSMInputAction.
                Add<SandboxItemInteraction>(player,
                    ("groundLayer", (LayerMask)(1 << GROUND_LAYER)),
                    ("itemLayer", (LayerMask)(1 << ITEM_LAYER)),
                    ("pickupRange", 3f),
                    ("raycastDropPositionInputAction", InputManager.Player.RaycastDropPosition));
                GameObject body = Make("Character", player.transform);
                // The hands sit 0.4 in front of the body's origin.
                handPoints(body.transform, 0.4f);
                // The carry poses of the character's controller: leaving one ends the carry (AnimationCallback).
                Animator animator = body.AddComponent<Animator>();
                // Each of the five carry poses gets its own AnimationCallback instance, tied to an
                // animator state of the same name.
                foreach (EAnimationParameter pose in new[] { EAnimationParameter.CarryTwoHand, EAnimationParameter.CarryLeftHand, EAnimationParameter.CarryRightHand, EAnimationParameter.ExtendRightHand, EAnimationParameter.CarryTwoHandBottom })
                {
                    AnimationCallback callback = ScriptableObject.CreateInstance<AnimationCallback>();
                    Set(callback, "animationParameter", pose);
                    animator.AddStateBehaviour(pose.ToString(), callback);
                }
                // The animation control is given the same animator the callbacks were added to.
                // The equipment database is an empty runtime instance.
                Add<CharacterObject>(body,
                    ("animationControl", Add<CharacterAnimationControl>(body, ("animator", animator))),
                    ("equipmentControl", Add<CharacterEquipmentControl>(body)),
                    ("databaseEquipment", ScriptableObject.CreateInstance<DatabaseEquipment>()));
                return player;
            }
        }

        /// <summary>The hands that carried boxes, nutrients and bags are attached to, on a character's body.</summary>
        private static void handPoints(Transform body, float forward)
        {
            foreach (EEquipmentPoint hand in new[] { EEquipmentPoint.LeftHand, EEquipmentPoint.RightHand })
            {
                GameObject point = Make(hand.ToString(), body);
                // The left hand is at x -0.3 and the right at 0.3, 1 unit up, and forward on z.
                point.transform.localPosition = new Vector3(hand == EEquipmentPoint.LeftHand ? -0.3f : 0.3f, 1f, forward);
                Add<CharacterPointEquipment>(point, ("pointTarget", hand));
            }
        }

        /// <summary>A crate to pick up, carry with its preview and put down (sandbox item interaction).</summary>
        private static void pickableItem(Transform parent)
        {
            GameObject crate = Make("Crate", parent);
            crate.layer = ITEM_LAYER;
            // The collider keeps its default 1-unit size, so at y 0.5 the crate rests on the
            // ground's top at y 0.
            crate.transform.position = new Vector3(2f, 0.5f, 0f);
            crate.AddComponent<BoxCollider>();
            // A NetworkIdentity, as the player and the mediators have.
            crate.AddComponent<NetworkIdentity>();
            // The clone strategy places copies against the ground mask (64).
            Add<CloneObjectStrategy>(crate, ("groundLayer", (LayerMask)(1 << GROUND_LAYER)));
            // The crate is its own clone container.
            Add<SandboxItem>(crate, ("itemCloneContainer", crate));
        }
    }
}
