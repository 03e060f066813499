using System;
using kcp2k;
using Mirror;
using Quantum.Seed.Modules.Multiplayer.Data;
using UnityEngine;

namespace Quantum.Seed.Modules.Multiplayer
{
    /// <summary>
    /// The game's network manager. A ready client asks for its player with a CreatePlayerMessage,
    /// and the server makes it with createPlayerGameObject(). One process runs at most one host.
    /// </summary>
    public class BasicQuantumNetworkManager : Mirror.NetworkManager
    {
        /// <summary>
        /// Raised by load(), once the manager can host or join.
        /// </summary>
        public event Action OnReady;

        private bool loaded;

        private int hostPort = -1;

        /// <summary>
        /// Players are made on request (CreatePlayerMessage), not by Mirror's AddPlayer.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
            autoCreatePlayer = false;
        }

        public void load()
        {
            loaded = true;
            OnReady?.Invoke();
        }

        /// <summary>
        /// Stops the host or client. A manager kept across scenes is removed, so the next scene's
        /// own manager takes its place.
        /// </summary>
        public void unload()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            if (NetworkServer.active || NetworkClient.active)
            {
                StopHost();
            }
            hostPort = -1;
            if (dontDestroyOnLoad)
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Starts a server with this process's client. Throws when the transport's port is taken by
        /// the host already running; a host on another port stays the only one, and this returns.
        /// </summary>
        public void startHost()
        {
            int port = getPort();
            if (NetworkServer.active)
            {
                if (port == hostPort)
                {
                    throw new InvalidOperationException($"Port {port} is already in use by the running host.");
                }
                Debug.LogWarning($"A host already runs on port {hostPort}; this process runs one host only.");
                return;
            }
            StartHost();
            hostPort = port;
        }

        /// <summary>
        /// Leaves any host of our own and joins the host at the address with the given transport.
        /// </summary>
        public void connectToOnlineHostAsClient(Type _transport, string _address)
        {
            if (NetworkServer.active || NetworkClient.active)
            {
                StopHost();
                hostPort = -1;
            }
            Transport chosenTransport = GetComponent(_transport) as Transport;
            if (chosenTransport != null)
            {
                transport = chosenTransport;
                Transport.active = chosenTransport;
            }
            networkAddress = _address;
            StartClient();
        }

        /// <summary>
        /// The local client's player, or null while it has none.
        /// </summary>
        public NetworkIdentity getLocalPlayer()
        {
            return NetworkClient.localPlayer;
        }

        public override void OnStartServer()
        {
            base.OnStartServer();
            NetworkServer.RegisterHandler<CreatePlayerMessage>(onCreatePlayer);
        }

        public override void OnClientConnect()
        {
            base.OnClientConnect();
            if (!autoCreatePlayer)
            {
                NetworkClient.Send(new CreatePlayerMessage());
            }
        }

        /// <summary>
        /// A new player object from the player prefab, not yet spawned.
        /// </summary>
        protected virtual GameObject createPlayerGameObject()
        {
            GameObject player = Instantiate(playerPrefab);
            player.name = playerPrefab.name;
            return player;
        }

        private void onCreatePlayer(NetworkConnectionToClient _connection, CreatePlayerMessage _message)
        {
            if (playerPrefab == null)
            {
                Debug.LogError("The PlayerPrefab is empty on the NetworkManager.");
                return;
            }
            if (_connection.identity != null)
            {
                Debug.LogError("There is already a player for this connection.");
                return;
            }
            NetworkServer.AddPlayerForConnection(_connection, createPlayerGameObject());
        }

        private int getPort()
        {
            Transport current = transport != null ? transport : GetComponent<Transport>();
            return current is KcpTransport kcpTransport ? kcpTransport.port : -1;
        }
    }
}
