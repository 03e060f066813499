/*
 * Starts a sandbox scene: it loads Seed, loads a save under a random key, loads the player and
 * network modules and starts a session. Update polls keys each frame: Z hosts, slash joins as a
 * client, X renames the player and P saves under the same key. When the local player spawns, it
 * passes this scene's UI texts to that player's EditModeInteraction and PlayerInfoMessage.
 */
using System;
using kcp2k;
using Quantum.Core.Common;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Player.Data;
using Newtonsoft.Json.Linq;
using Quantum.Seed.Modules.Player;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Sandbox.DataRelation
{
    public class Main : MonoObject
    {

        [Header("Item Info Message")] [SerializeField]
        private TMP_Text message;

        [Header("Player")] [SerializeField] private TMP_Text playerName;

        /// <summary>
        /// Set when Z is pressed, before any port increment, so a later client connect can go back
        /// to it.
        /// </summary>
        private ushort originalPort;
        /// <summary>
        /// True only when hosting succeeded on the first try at the original port; then the slash
        /// key does nothing.
        /// </summary>
        private bool connectAsOriginalHost;
        private string saveKey;

        protected override void Awake()
        {
            base.Awake();
            // Subscribed in Awake, which runs before Start loads the network manager and starts
            // the session.
            OnlinePlayerLogic.Client_OnStartLocalPlayer += onStartLocalPlayer;
            Seed.NetworkManager.OnReady += onNetworkManagerReady;
        }

        protected override void Start()
        {
            base.Start();

            Seed seed = DDOLSingleton<Seed>.getInstance();
            seed.load();

            // Integer Random.Range excludes its upper bound, so keys run from "1" to "999" and
            // each run will most likely use a different save slot.
            saveKey = UnityEngine.Random.Range(1, 1000).ToString();
            Debug.Log($"SAVE KEY: {saveKey}");
            Seed.SaveLoad.load(saveKey);
            Debug.Log($"OfflinePlayerData.count: {Transient<OfflinePlayerData>.count().ToString()}");
            Seed.Player.load();
            Seed.NetworkManager.load();
            
            startSession();
        }

        private void onNetworkManagerReady()
        {
            setRandomPlayerName();
        }

        private static void setRandomPlayerName()
        {
            int num = UnityEngine.Random.Range(0, 1000);
            // Appends to the current name, so repeated presses add more suffixes, e.g. "Name 12"
            // becomes "Name 12 407".
            Seed.Player.setPlayerName($"{Seed.Player.getPlayerName()} {num}");
        }

        private void startSession()
        {
            Seed.Session.start();
        }

        private void onStartLocalPlayer(IOnlinePlayer _player)
        {
            _player.getGameObject().GetComponent<EditModeInteraction>().setMessageComponent(message);
            _player.getGameObject().GetComponent<PlayerInfoMessage>().setPlayerNameText(playerName);
        }

        private void Update()
        {
            connectOtherHostAsClient();
            startLocalNetwork();
            if (Keyboard.current.xKey.wasPressedThisFrame)
            {
                setRandomPlayerName();
            }

            saveGame();
        }

        private void saveGame()
        {
            if (!Keyboard.current.pKey.wasPressedThisFrame)
            {
                return;
            }
            Seed.SaveLoad.save(saveKey);
        }

        private void startLocalNetwork()
        {
            if (!Keyboard.current.zKey.wasPressedThisFrame)
            {
                return;
            }

            KcpTransport kcpTransport = FindObjectOfType<KcpTransport>();
            originalPort = kcpTransport.port;
            startMultiplayer(kcpTransport, true);

            JObject serverData = new JObject
            {
                ["port"] = originalPort
            };
            Seed.Tracker.track(EventTracker.EventTrackerKey.ENTER_GAME, serverData);
        }
        private void connectOtherHostAsClient()
        {
            if (!Keyboard.current.slashKey.wasPressedThisFrame)
            {
                return;
            }

            if (connectAsOriginalHost)
            {
                return;
            }

            string address = Seed.NetworkManager.networkAddress;
            KcpTransport kcpTransport = FindObjectOfType<KcpTransport>();
            // Restores the port recorded in startLocalNetwork, so Z must have been pressed first
            // for this to be the host's port.
            kcpTransport.port = originalPort;
            Seed.NetworkManager.connectToOnlineHostAsClient(typeof(KcpTransport), address);
        }

        /// <summary>
        /// Retries recursively, raising the port each time startHost throws. Example: if port 7777
        /// fails, the port becomes 7778 and the retry passes false, so this instance may later join
        /// the host on 7777.
        /// </summary>
        private void startMultiplayer(KcpTransport _kcpTransport, bool _connectAsOriginalHost)
        {
            try
            {
                Seed.NetworkManager.startHost();
                connectAsOriginalHost = _connectAsOriginalHost;
            }
            catch (Exception)
            {
                _kcpTransport.port++;
                startMultiplayer(_kcpTransport, false);
            }
        }
    }
}
