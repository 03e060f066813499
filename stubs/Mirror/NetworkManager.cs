// Stand-in for Mirror's NetworkManager and NetworkStartPosition (the Mirror package is not available here),
// for host mode. StartHost starts the server, connects the host's own client, spawns the scene's
// NetworkIdentities and calls OnClientConnect, which by default makes the client ready and adds the player
// (playerPrefab at GetStartPosition). StartClient to an address finds no host and ends in OnClientDisconnect.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Mirror
{
    public enum NetworkManagerMode
    {
        Offline,
        ServerOnly,
        ClientOnly,
        Host
    }

    public enum PlayerSpawnMethod
    {
        Random,
        RoundRobin
    }

    public class NetworkManager : MonoBehaviour
    {
        public bool dontDestroyOnLoad = true;

        public Transport transport;

        public string networkAddress = "localhost";

        public int maxConnections = 100;

        public GameObject playerPrefab;

        public bool autoCreatePlayer = true;

        public PlayerSpawnMethod playerSpawnMethod;

        public List<GameObject> spawnPrefabs = new List<GameObject>();

        /// <summary>The transforms of the NetworkStartPositions.</summary>
        public static List<Transform> startPositions = new List<Transform>();

        public static int startPositionIndex;

        public static NetworkManager singleton { get; internal set; }

        public NetworkManagerMode mode { get; private set; }

        public virtual void Awake()
        {
            initializeSingleton();
        }

        public virtual void Update()
        {
        }

        /// <summary>Mirror leaves the network running; here the statics are cleared so a new scene or test starts clean.</summary>
        public virtual void OnDestroy()
        {
            if (ReferenceEquals(singleton, this))
            {
                NetworkClient.resetState();
                NetworkServer.resetState();
                Transport.active = null;
                singleton = null;
            }
        }

        private bool initializeSingleton()
        {
            if (singleton != null && singleton == this)
            {
                return true;
            }
            if (dontDestroyOnLoad)
            {
                if (singleton != null)
                {
                    Debug.LogWarning("Multiple NetworkManagers detected in the scene. Only one NetworkManager can exist at a time. The duplicate NetworkManager will be destroyed.");
                    Destroy(gameObject);
                    return false;
                }
                singleton = this;
                transform.SetParent(null);
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                singleton = this;
            }
            if (transport == null)
            {
                transport = GetComponent<Transport>();
            }
            Transport.active = transport;
            return true;
        }

        // ---- start and stop ----

        /// <summary>Starts a server and its own client in this process.</summary>
        public void StartHost()
        {
            if (NetworkServer.active || NetworkClient.active)
            {
                Debug.LogWarning("Server or Client already started.");
                return;
            }
            mode = NetworkManagerMode.Host;
            setupServer();
            NetworkClient.ConnectHost();
            OnStartServer();
            OnStartHost();
            NetworkServer.SpawnObjects();
            setupClient();
            networkAddress = "localhost";
            OnServerConnect(NetworkServer.localConnection);
            OnClientConnect();
            OnStartClient();
        }

        /// <summary>Starts a client that joins networkAddress: no host is found there (see NetworkClient.Connect).</summary>
        public void StartClient()
        {
            if (NetworkClient.active)
            {
                Debug.LogWarning("Client already started.");
                return;
            }
            mode = NetworkManagerMode.ClientOnly;
            initializeSingleton();
            setupClient();
            if (string.IsNullOrWhiteSpace(networkAddress))
            {
                Debug.LogError("Must set the Network Address field in the manager");
                return;
            }
            NetworkClient.Connect(networkAddress);
            OnStartClient();
        }

        public void StopHost()
        {
            OnStopHost();
            StopClient();
            StopServer();
        }

        public void StopServer()
        {
            if (!NetworkServer.active)
            {
                return;
            }
            OnStopServer();
            NetworkServer.Shutdown();
            mode = NetworkManagerMode.Offline;
            startPositionIndex = 0;
        }

        public void StopClient()
        {
            if (mode == NetworkManagerMode.Offline)
            {
                return;
            }
            NetworkClient.Disconnect();
            onClientDisconnectInternal();
        }

        private void setupServer()
        {
            initializeSingleton();
            NetworkServer.Listen(maxConnections);
            NetworkServer.OnConnectedEvent = null;
            NetworkServer.OnDisconnectedEvent = OnServerDisconnect;
            NetworkServer.RegisterHandler<AddPlayerMessage>(onServerAddPlayerInternal);
            NetworkServer.ReplaceHandler<ReadyMessage>((conn, msg) => OnServerReady(conn));
        }

        private void setupClient()
        {
            initializeSingleton();
            NetworkClient.OnConnectedEvent = null;
            NetworkClient.OnDisconnectedEvent = onClientDisconnectInternal;
            if (playerPrefab != null)
            {
                NetworkClient.RegisterPrefab(playerPrefab);
            }
            foreach (GameObject prefab in spawnPrefabs.Where(p => p != null))
            {
                NetworkClient.RegisterPrefab(prefab);
            }
        }

        private void onServerAddPlayerInternal(NetworkConnectionToClient conn, AddPlayerMessage msg)
        {
            if (autoCreatePlayer && playerPrefab == null)
            {
                Debug.LogError("The PlayerPrefab is empty on the NetworkManager. Please setup a PlayerPrefab object.");
                return;
            }
            if (autoCreatePlayer && playerPrefab.GetComponent<NetworkIdentity>() == null)
            {
                Debug.LogError("The PlayerPrefab does not have a NetworkIdentity. Please add a NetworkIdentity to the player prefab.");
                return;
            }
            if (conn.identity != null)
            {
                Debug.LogError("There is already a player for this connection.");
                return;
            }
            OnServerAddPlayer(conn);
        }

        private void onClientDisconnectInternal()
        {
            if (mode == NetworkManagerMode.ServerOnly || mode == NetworkManagerMode.Offline)
            {
                return;
            }
            OnClientDisconnect();
            mode = mode == NetworkManagerMode.Host ? NetworkManagerMode.ServerOnly : NetworkManagerMode.Offline;
            OnStopClient();
            NetworkClient.Shutdown();
        }

        // ---- start positions ----

        public static void RegisterStartPosition(Transform start)
        {
            startPositions.Add(start);
        }

        public static void UnRegisterStartPosition(Transform start)
        {
            startPositions.Remove(start);
        }

        /// <summary>The next NetworkStartPosition (random or round robin), or null if there is none.</summary>
        public virtual Transform GetStartPosition()
        {
            startPositions.RemoveAll(t => t == null);
            if (startPositions.Count == 0)
            {
                return null;
            }
            if (playerSpawnMethod == PlayerSpawnMethod.Random)
            {
                return startPositions[Random.Range(0, startPositions.Count)];
            }
            // The index is also taken modulo the count when reading, so removing a start position
            // since the last call cannot push it out of range. With index 2 and only 2 positions
            // left, position 0 is returned and the index becomes 1. Mirror reads
            // startPositions[startPositionIndex] directly.
            Transform startPosition = startPositions[startPositionIndex % startPositions.Count];
            startPositionIndex = (startPositionIndex + 1) % startPositions.Count;
            return startPosition;
        }

        // ---- callbacks ----

        public virtual void OnServerConnect(NetworkConnectionToClient conn)
        {
        }

        /// <summary>By default destroys the connection's player and the objects it owns.</summary>
        public virtual void OnServerDisconnect(NetworkConnectionToClient conn)
        {
            NetworkServer.DestroyPlayerForConnection(conn);
        }

        public virtual void OnServerReady(NetworkConnectionToClient conn)
        {
            NetworkServer.SetClientReady(conn);
        }

        /// <summary>By default instantiates playerPrefab at GetStartPosition() and adds it as the connection's player.</summary>
        public virtual void OnServerAddPlayer(NetworkConnectionToClient conn)
        {
            Transform startPos = GetStartPosition();
            GameObject player = startPos != null
                ? Instantiate(playerPrefab, startPos.position, startPos.rotation)
                : Instantiate(playerPrefab);
            player.name = $"{playerPrefab.name} [connId={conn.connectionId}]";
            NetworkServer.AddPlayerForConnection(conn, player);
        }

        /// <summary>By default makes the client ready and, if autoCreatePlayer, asks for a player.</summary>
        public virtual void OnClientConnect()
        {
            if (!NetworkClient.ready)
            {
                NetworkClient.Ready();
            }
            if (autoCreatePlayer)
            {
                NetworkClient.AddPlayer();
            }
        }

        public virtual void OnClientDisconnect()
        {
        }

        public virtual void OnStartHost()
        {
        }

        public virtual void OnStartServer()
        {
        }

        public virtual void OnStartClient()
        {
        }

        public virtual void OnStopServer()
        {
        }

        public virtual void OnStopClient()
        {
        }

        public virtual void OnStopHost()
        {
        }
    }

    /// <summary>Marks a place where the NetworkManager may put a new player.</summary>
    public class NetworkStartPosition : MonoBehaviour
    {
        public void Awake()
        {
            NetworkManager.RegisterStartPosition(transform);
        }

        public void OnDestroy()
        {
            NetworkManager.UnRegisterStartPosition(transform);
        }
    }
}
