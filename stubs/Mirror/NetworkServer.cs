// Stand-in for Mirror's NetworkServer (the Mirror package is not available here), for host mode: the server
// runs in this process and its only client is the local one. Spawn gives a netId and calls OnStartServer,
// then (once the local client is ready) OnStartClient and OnStartLocalPlayer; Destroy calls OnStopClient and
// OnStopServer, then destroys the object. Messages from the local client reach the handlers at once.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Mirror
{
    public static class NetworkServer
    {
        private static readonly Dictionary<Type, Delegate> handlers = new Dictionary<Type, Delegate>();
        private static uint nextNetworkId = 1;

        public static bool active { get; private set; }

        /// <summary>The server's side of the host's own client.</summary>
        public static NetworkConnectionToClient localConnection { get; private set; }

        public static readonly Dictionary<int, NetworkConnectionToClient> connections = new Dictionary<int, NetworkConnectionToClient>();

        /// <summary>The spawned objects by netId.</summary>
        public static readonly Dictionary<uint, NetworkIdentity> spawned = new Dictionary<uint, NetworkIdentity>();

        internal static Action<NetworkConnectionToClient> OnConnectedEvent;
        internal static Action<NetworkConnectionToClient> OnDisconnectedEvent;

        /// <summary>Starts the server; no socket is opened, the only client is the host's own.</summary>
        public static void Listen(int maxConns)
        {
            if (active)
            {
                return;
            }
            active = true;
            handlers[typeof(ReadyMessage)] = new Action<NetworkConnectionToClient, ReadyMessage>((conn, msg) => SetClientReady(conn));
            NetworkLoop.ensure();
        }

        /// <summary>Stops the server: unspawns everything (scene objects are kept, the rest destroyed) and clears its state.</summary>
        public static void Shutdown()
        {
            if (active)
            {
                if (NetworkClient.isConnected && localConnection != null)
                {
                    NetworkClient.Disconnect();
                }
                disconnectLocal();
                foreach (NetworkIdentity identity in spawned.Values.ToList())
                {
                    if (identity != null)
                    {
                        unspawn(identity, !identity.sceneObject, identity.sceneObject);
                    }
                }
            }
            resetState();
        }

        /// <summary>Forgets all state without calling back (the NetworkManager was destroyed, or a test ends).</summary>
        internal static void resetState()
        {
            foreach (NetworkIdentity identity in spawned.Values.Where(i => !ReferenceEquals(i, null)))
            {
                identity.resetState();
            }
            active = false;
            localConnection = null;
            connections.Clear();
            spawned.Clear();
            handlers.Clear();
            nextNetworkId = 1;
            OnConnectedEvent = null;
            OnDisconnectedEvent = null;
        }

        public static void RegisterHandler<T>(Action<NetworkConnectionToClient, T> handler, bool requireAuthentication = true) where T : struct, NetworkMessage
        {
            if (handlers.ContainsKey(typeof(T)))
            {
                Debug.LogWarning($"NetworkServer.RegisterHandler replacing handler for {typeof(T).FullName}. If replacement is intentional, use ReplaceHandler instead to avoid this warning.");
            }
            handlers[typeof(T)] = handler;
        }

        public static void ReplaceHandler<T>(Action<NetworkConnectionToClient, T> handler, bool requireAuthentication = true) where T : struct, NetworkMessage
        {
            handlers[typeof(T)] = handler;
        }

        internal static void receive<T>(NetworkConnectionToClient conn, T message)
        {
            if (!handlers.TryGetValue(typeof(T), out Delegate handler))
            {
                Debug.LogWarning($"Unknown message {typeof(T).FullName} for connection: {conn}. This can happen if no handler was registered for this message.");
                return;
            }
            ((Action<NetworkConnectionToClient, T>)handler)(conn, message);
        }

        // ---- the host's own client ----

        internal static void connectLocal(NetworkConnectionToClient conn)
        {
            localConnection = conn;
            connections[conn.connectionId] = conn;
            OnConnectedEvent?.Invoke(conn);
        }

        /// <summary>The host's client leaves: the server lets go of its connection (by default destroying its player).</summary>
        internal static void disconnectLocal()
        {
            NetworkConnectionToClient conn = localConnection;
            if (conn == null)
            {
                return;
            }
            if (OnDisconnectedEvent != null)
            {
                OnDisconnectedEvent(conn);
            }
            else
            {
                DestroyPlayerForConnection(conn);
            }
            connections.Remove(conn.connectionId);
            localConnection = null;
        }

        /// <summary>Marks the client ready: it starts (OnStartClient) every spawned object from now on.</summary>
        public static void SetClientReady(NetworkConnectionToClient conn)
        {
            conn.isReady = true;
            if (conn != localConnection)
            {
                return;
            }
            foreach (NetworkIdentity identity in spawned.Values.ToList())
            {
                startOnClient(identity);
            }
        }

        // ---- spawning ----

        /// <summary>Spawns the object of every scene NetworkIdentity not yet spawned (StartHost does this).</summary>
        public static bool SpawnObjects()
        {
            if (!active)
            {
                return false;
            }
            NetworkIdentity[] identities = UnityEngine.Object.FindObjectsOfType<NetworkIdentity>(true)
                .Where(i => i.netId == 0)
                .ToArray();
            foreach (NetworkIdentity identity in identities)
            {
                if (validParent(identity))
                {
                    identity.gameObject.SetActive(true);
                }
            }
            foreach (NetworkIdentity identity in identities)
            {
                if (identity != null && identity.netId == 0 && validParent(identity))
                {
                    identity.sceneObject = true;
                    // Set while no server ran: a host calls no hook for those values.
                    SyncVarHooks.snapshot(identity);
                    Spawn(identity.gameObject, identity.connectionToClient);
                }
            }
            return true;
        }

        private static bool validParent(NetworkIdentity identity)
        {
            return identity.transform.parent == null || identity.transform.parent.gameObject.activeInHierarchy;
        }

        /// <summary>Spawns the object for the network: it gets a netId and its server (then client) callbacks run.</summary>
        public static void Spawn(GameObject obj, NetworkConnectionToClient ownerConnection = null)
        {
            if (!active)
            {
                Debug.LogError($"SpawnObject for {obj}, NetworkServer is not active. Cannot spawn objects without an active server.");
                return;
            }
            if (obj == null)
            {
                Debug.LogError("SpawnObject: the object is null.");
                return;
            }
            if (obj.isPrefab)
            {
                Debug.LogError($"GameObject {obj.name} is a prefab, it can't be spawned. Instantiate it first.");
                return;
            }
            NetworkIdentity identity = obj.GetComponent<NetworkIdentity>();
            if (identity == null)
            {
                Debug.LogError($"SpawnObject {obj} has no NetworkIdentity. Please add a NetworkIdentity to {obj}");
                return;
            }
            if (identity.netId != 0 && spawned.ContainsKey(identity.netId))
            {
                Debug.LogWarning($"{identity} with netId={identity.netId} was already spawned.");
                return;
            }
            identity.connectionToClient = ownerConnection;
            identity.isOwned = ownerConnection != null && ownerConnection == localConnection;
            if (identity.netId == 0)
            {
                identity.netId = nextNetworkId++;
            }
            identity.isServer = true;
            spawned[identity.netId] = identity;
            NetworkLoop.ensure();
            // A host calls the hooks of SyncVars set before the spawn when they are set: before OnStartServer.
            SyncVarHooks.check(identity);
            identity.invokeEach(nameof(NetworkBehaviour.OnStartServer), b => b.OnStartServer());
            if (localConnection != null && localConnection.isReady && identity.isServer && spawned.ContainsKey(identity.netId))
            {
                startOnClient(identity);
            }
        }

        public static void Spawn(GameObject obj, GameObject ownerPlayer)
        {
            NetworkIdentity owner = ownerPlayer != null ? ownerPlayer.GetComponent<NetworkIdentity>() : null;
            if (owner == null || owner.connectionToClient == null)
            {
                Debug.LogError("Player object has no NetworkIdentity or is not a player of a connection.");
                return;
            }
            Spawn(obj, owner.connectionToClient);
        }

        private static void startOnClient(NetworkIdentity identity)
        {
            if (identity == null || identity.isClient)
            {
                return;
            }
            identity.isClient = true;
            NetworkClient.spawned[identity.netId] = identity;
            identity.invokeEach(nameof(NetworkBehaviour.OnStartClient), b => b.OnStartClient());
            if (identity.isLocalPlayer && identity.isClient)
            {
                identity.invokeEach(nameof(NetworkBehaviour.OnStartLocalPlayer), b => b.OnStartLocalPlayer());
            }
        }

        /// <summary>Makes the object the connection's player and spawns it (OnStartLocalPlayer runs for the host's player).</summary>
        public static bool AddPlayerForConnection(NetworkConnectionToClient conn, GameObject player)
        {
            NetworkIdentity identity = player != null ? player.GetComponent<NetworkIdentity>() : null;
            if (identity == null)
            {
                Debug.LogWarning($"AddPlayer: playerGameObject has no NetworkIdentity. Please add a NetworkIdentity to {player}");
                return false;
            }
            if (conn.identity != null)
            {
                Debug.Log("AddPlayer: player object already exists");
                return false;
            }
            conn.identity = identity;
            identity.connectionToClient = conn;
            if (conn == localConnection)
            {
                identity.isOwned = true;
                identity.isLocalPlayer = true;
                NetworkClient.localPlayer = identity;
                if (NetworkClient.connection != null)
                {
                    NetworkClient.connection.identity = identity;
                }
            }
            SetClientReady(conn);
            if (identity.netId == 0 || !spawned.ContainsKey(identity.netId))
            {
                Spawn(player, conn);
            }
            return true;
        }

        /// <summary>Destroys every object the connection owns (its player too); scene objects only lose the owner.</summary>
        public static void DestroyPlayerForConnection(NetworkConnectionToClient conn)
        {
            foreach (NetworkIdentity identity in spawned.Values.Where(i => i != null && i.connectionToClient == conn).ToList())
            {
                if (identity.sceneObject)
                {
                    identity.connectionToClient = null;
                    identity.isOwned = false;
                }
                else
                {
                    Destroy(identity.gameObject);
                }
            }
            conn.identity = null;
        }

        /// <summary>Unspawns the object (OnStopClient, then OnStopServer) and destroys it.</summary>
        public static void Destroy(GameObject obj)
        {
            if (!active)
            {
                Debug.LogWarning("NetworkServer.Destroy() called without an active server. Servers can only destroy while active, clients can only ask the server to destroy (for example, with a [Command]), after which the server may decide to destroy the object and broadcast the change to all clients.");
                return;
            }
            if (obj == null)
            {
                Debug.Log("NetworkServer.Destroy(): object is null");
                return;
            }
            NetworkIdentity identity = obj.GetComponent<NetworkIdentity>();
            if (identity == null)
            {
                Debug.LogError($"GameObject {obj.name} doesn't have NetworkIdentity.");
            }
            else if (identity.isServer)
            {
                unspawn(identity, true);
                return;
            }
            UnityEngine.Object.Destroy(obj);
        }

        /// <summary>Runs the stop callbacks and forgets the object; destroys it, or resets it to be spawned again.</summary>
        internal static void unspawn(NetworkIdentity identity, bool destroy, bool reset = false)
        {
            spawned.Remove(identity.netId);
            NetworkClient.spawned.Remove(identity.netId);
            if (identity.isClient)
            {
                identity.invokeEach(nameof(NetworkBehaviour.OnStopClient), b => b.OnStopClient());
                identity.isClient = false;
            }
            if (NetworkClient.localPlayer == identity)
            {
                NetworkClient.localPlayer = null;
            }
            if (identity.connectionToClient != null && identity.connectionToClient.identity == identity)
            {
                identity.connectionToClient.identity = null;
            }
            identity.invokeEach(nameof(NetworkBehaviour.OnStopServer), b => b.OnStopServer());
            identity.isServer = false;
            if (destroy)
            {
                identity.destroyCalled = true;
                UnityEngine.Object.Destroy(identity.gameObject);
            }
            else if (reset)
            {
                identity.resetState();
            }
        }
    }

    /// <summary>The per-frame work of the stand-in, on EngineLoop.OnFrameUpdate: SyncVar hooks and the failed client connect.</summary>
    internal static class NetworkLoop
    {
        internal static Action pending;

        /// <summary>Subscribes to the frame (again after EngineLoop.Reset cleared the event).</summary>
        internal static void ensure()
        {
            EngineLoop.OnFrameUpdate -= frame;
            EngineLoop.OnFrameUpdate += frame;
        }

        private static void frame()
        {
            Dictionary<uint, NetworkIdentity> table = NetworkServer.active ? NetworkServer.spawned : NetworkClient.spawned;
            foreach (KeyValuePair<uint, NetworkIdentity> entry in table.ToList())
            {
                if (entry.Value == null)
                {
                    // Destroyed without ever waking up (so without OnDestroy): forget it.
                    table.Remove(entry.Key);
                    NetworkClient.spawned.Remove(entry.Key);
                    continue;
                }
                SyncVarHooks.check(entry.Value);
            }
            Action work = pending;
            pending = null;
            work?.Invoke();
        }
    }
}
