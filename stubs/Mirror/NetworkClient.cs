// Stand-in for Mirror's NetworkClient (the Mirror package is not available here). The client is the host's
// own (ConnectHost); joining another host is not rebuilt: Connect to an address finds no server, says so and
// takes the disconnect path on the next frame. Nothing is contacted over the network.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Mirror
{
    public static class NetworkClient
    {
        private enum ConnectState
        {
            None,
            Connecting,
            Connected,
            Disconnected
        }

        private static ConnectState state = ConnectState.None;
        private static readonly Dictionary<Type, Delegate> handlers = new Dictionary<Type, Delegate>();
        private static readonly List<GameObject> prefabs = new List<GameObject>();

        /// <summary>True while connecting or connected.</summary>
        public static bool active => state == ConnectState.Connecting || state == ConnectState.Connected;

        public static bool isConnected => state == ConnectState.Connected;

        /// <summary>True once Ready() was called: the server starts its objects on this client.</summary>
        public static bool ready { get; internal set; }

        public static NetworkConnectionToServer connection { get; private set; }

        public static NetworkIdentity localPlayer { get; internal set; }

        /// <summary>The objects spawned on this client by netId.</summary>
        public static readonly Dictionary<uint, NetworkIdentity> spawned = new Dictionary<uint, NetworkIdentity>();

        internal static Action OnConnectedEvent;
        internal static Action OnDisconnectedEvent;

        /// <summary>Connects the host's own client to the server of this process.</summary>
        public static void ConnectHost()
        {
            state = ConnectState.Connected;
            connection = new NetworkConnectionToServer();
            NetworkLoop.ensure();
            NetworkServer.connectLocal(new NetworkConnectionToClient(NetworkConnection.LocalConnectionId));
            OnConnectedEvent?.Invoke();
        }

        /// <summary>Tries to join a host at the address: there is none here, so the next frame disconnects.</summary>
        public static void Connect(string address)
        {
            state = ConnectState.Connecting;
            connection = new NetworkConnectionToServer();
            NetworkLoop.ensure();
            NetworkLoop.pending += () =>
            {
                if (state != ConnectState.Connecting)
                {
                    return;
                }
                string transport = Transport.active != null ? " (" + Transport.active + ")" : "";
                Debug.LogWarning($"No host found at {address}{transport}: joining another host is not available here.");
                state = ConnectState.Disconnected;
                connection = null;
                ready = false;
                OnDisconnectedEvent?.Invoke();
            };
        }

        /// <summary>Leaves the server: the host's player goes, every object stops on this client (OnStopClient).</summary>
        public static void Disconnect()
        {
            if (!active)
            {
                return;
            }
            bool host = isConnected && NetworkServer.localConnection != null;
            state = ConnectState.Disconnected;
            if (host)
            {
                NetworkServer.disconnectLocal();
            }
            stopObjects();
            ready = false;
            connection = null;
            OnDisconnectedEvent?.Invoke();
        }

        /// <summary>Stops the client and clears its state (handlers, prefabs, spawned objects).</summary>
        public static void Shutdown()
        {
            if (active)
            {
                Disconnect();
            }
            stopObjects();
            resetState();
        }

        internal static void resetState()
        {
            state = ConnectState.None;
            ready = false;
            connection = null;
            localPlayer = null;
            spawned.Clear();
            handlers.Clear();
            prefabs.Clear();
            OnConnectedEvent = null;
            OnDisconnectedEvent = null;
        }

        private static void stopObjects()
        {
            foreach (NetworkIdentity identity in spawned.Values.ToList())
            {
                if (identity != null && identity.isClient)
                {
                    identity.invokeEach(nameof(NetworkBehaviour.OnStopClient), b => b.OnStopClient());
                    identity.isClient = false;
                }
            }
            spawned.Clear();
            localPlayer = null;
        }

        /// <summary>Tells the server this client is ready: it starts the spawned objects here.</summary>
        public static bool Ready()
        {
            if (ready)
            {
                Debug.LogError("NetworkClient is already ready. It shouldn't be called twice.");
                return false;
            }
            if (connection == null)
            {
                Debug.LogError("Ready() called with invalid connection object: conn=null");
                return false;
            }
            ready = true;
            connection.isReady = true;
            connection.Send(new ReadyMessage());
            return true;
        }

        /// <summary>Asks the server for a player object (the NetworkManager makes it).</summary>
        public static bool AddPlayer()
        {
            if (connection == null)
            {
                Debug.LogError("AddPlayer requires a valid NetworkClient.connection.");
                return false;
            }
            if (!ready)
            {
                Debug.LogError("AddPlayer requires a ready NetworkClient.");
                return false;
            }
            if (connection.identity != null)
            {
                Debug.LogError("NetworkClient.AddPlayer: a PlayerController was already added. Did you call AddPlayer twice?");
                return false;
            }
            connection.Send(new AddPlayerMessage());
            return true;
        }

        public static void Send<T>(T message, int channelId = 0) where T : struct, NetworkMessage
        {
            if (connection == null || !isConnected)
            {
                Debug.LogError("NetworkClient Send when not connected to a server");
                return;
            }
            connection.Send(message, channelId);
        }

        public static void RegisterHandler<T>(Action<T> handler, bool requireAuthentication = true) where T : struct, NetworkMessage
        {
            if (handlers.ContainsKey(typeof(T)))
            {
                Debug.LogWarning($"NetworkClient.RegisterHandler replacing handler for {typeof(T).FullName}. If replacement is intentional, use ReplaceHandler instead to avoid this warning.");
            }
            handlers[typeof(T)] = handler;
        }

        internal static void receive<T>(T message)
        {
            if (!handlers.TryGetValue(typeof(T), out Delegate handler))
            {
                Debug.LogWarning($"Unknown message {typeof(T).FullName}. This can happen if no handler was registered for this message.");
                return;
            }
            ((Action<T>)handler)(message);
        }

        /// <summary>Registers a prefab the server may spawn (kept for the record; the host's objects are the server's).</summary>
        public static void RegisterPrefab(GameObject prefab)
        {
            if (prefab == null)
            {
                Debug.LogError("Could not register prefab because it was null");
                return;
            }
            if (prefab.GetComponent<NetworkIdentity>() == null)
            {
                Debug.LogError($"Could not register '{prefab.name}' since it contains no NetworkIdentity component");
                return;
            }
            if (!prefabs.Contains(prefab))
            {
                prefabs.Add(prefab);
            }
        }
    }
}
