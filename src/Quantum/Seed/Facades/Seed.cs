using Aquaponics.Player;
using Quantum.Core.Common;
using Quantum.Seed.Modules.Localizater;
using Quantum.Seed.Modules.MonoProcess;
using Quantum.Seed.Modules.Multiplayer;
using Quantum.Seed.Modules.Player;
using Quantum.Seed.Modules.SaveLoad;
using Quantum.Seed.Modules.Scene;
using Quantum.Seed.Modules.ServerRequest.Feedback;
using Quantum.Seed.Modules.Session;
using Quantum.Seed.Modules.Steam;
using Quantum.Seed.Modules.Tracker;
using Quantum.Seed.Modules.Version;

namespace Quantum.Seed.Facades
{
    /// <summary>
    /// The facade of the service modules. The modules are components on this persistent object,
    /// created by load(); before it they are null, except Version, which is there as soon as the
    /// facade is, so the edition is known everywhere. After the facade is destroyed its modules
    /// stay reachable until the next facade loads, so views torn down with the scene can still
    /// unsubscribe.
    /// </summary>
    public class Seed : DDOLSingleton<Seed>
    {
        private static Seed current;

        private VersionModule version;
        private SaveLoadModule saveLoad;
        private LangModule lang;
        private TrackerModule tracker;
        private FeedbackModule feedback;
        private SteamModule steam;
        private SceneModule scene;
        private MonoProcessModule monoProcess;
        private SessionModule session;
        private PlayerManagerLogic player;

        /// <summary>
        /// Always present: reading it creates the facade when there is none yet.
        /// </summary>
        public static VersionModule Version => getInstance().getVersionModule();

        public static SaveLoadModule SaveLoad => !ReferenceEquals(current, null) ? current.saveLoad : null;

        public static LangModule Lang => !ReferenceEquals(current, null) ? current.lang : null;

        public static TrackerModule Tracker => !ReferenceEquals(current, null) ? current.tracker : null;

        public static FeedbackModule Feedback => !ReferenceEquals(current, null) ? current.feedback : null;

        public static SteamModule Steam => !ReferenceEquals(current, null) ? current.steam : null;

        public static SceneModule Scene => !ReferenceEquals(current, null) ? current.scene : null;

        public static MonoProcessModule MonoProcess => !ReferenceEquals(current, null) ? current.monoProcess : null;

        public static SessionModule Session => !ReferenceEquals(current, null) ? current.session : null;

        /// <summary>
        /// The game's player manager (HFSPlayerManager), made by load().
        /// </summary>
        public static IPlayerManager Player => !ReferenceEquals(current, null) ? current.player : null;

        /// <summary>
        /// The scene's network manager, found whether or not the facade is loaded; null when the
        /// scene has none.
        /// </summary>
        public static BasicQuantumNetworkManager NetworkManager => findNetworkManager();

        protected override void onAwake()
        {
            base.onAwake();
            current = this;
            getVersionModule();
        }

        private VersionModule getVersionModule()
        {
            if (version == null)
            {
                version = gameObject.AddComponent<VersionModule>();
            }
            return version;
        }

        /// <summary>
        /// Creates the modules once; later calls do nothing.
        /// </summary>
        public void load()
        {
            current = this;
            if (saveLoad != null)
            {
                return;
            }
            saveLoad = gameObject.AddComponent<SaveLoadModule>();
            lang = gameObject.AddComponent<LangModule>();
            tracker = gameObject.AddComponent<TrackerModule>();
            feedback = gameObject.AddComponent<FeedbackModule>();
            steam = gameObject.AddComponent<SteamModule>();
            scene = gameObject.AddComponent<SceneModule>();
            monoProcess = gameObject.AddComponent<MonoProcessModule>();
            session = gameObject.AddComponent<SessionModule>();
            player = gameObject.AddComponent<HFSPlayerManager>();
            player.setup(new HFSPlayerFactory(), new HFSPlayerRegistry());
            steam.init();
        }

        private static BasicQuantumNetworkManager findNetworkManager()
        {
            BasicQuantumNetworkManager networkManager = Mirror.NetworkManager.singleton as BasicQuantumNetworkManager;
            if (networkManager != null)
            {
                return networkManager;
            }
            networkManager = FindObjectOfType<BasicQuantumNetworkManager>();
            return networkManager != null ? networkManager : null;
        }
    }
}
