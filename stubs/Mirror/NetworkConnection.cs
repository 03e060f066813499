// Stand-in for Mirror's connections (the Mirror package is not available here). In host mode there is one
// connection each way, inside this process: a message sent on one is handed, written and read back through
// the Writer<T>/Reader<T> tables, to the handler registered on the other side at once.
using System;
using UnityEngine;

namespace Mirror
{
    public abstract class NetworkConnection
    {
        public const int LocalConnectionId = 0;

        public readonly int connectionId;

        /// <summary>True once the client is ready to receive spawned objects.</summary>
        public bool isReady;

        protected NetworkConnection(int connectionId)
        {
            this.connectionId = connectionId;
        }

        /// <summary>The player object of this connection.</summary>
        public NetworkIdentity identity { get; internal set; }

        public abstract void Send<T>(T message, int channelId = 0) where T : struct, NetworkMessage;

        public override string ToString()
        {
            return $"connection({connectionId})";
        }

        /// <summary>The message as the other side reads it: written and read back if both tables have an entry.</summary>
        internal static T passThrough<T>(T message)
        {
            if (Writer<T>.write == null || Reader<T>.read == null)
            {
                return message;
            }
            NetworkWriter writer = new NetworkWriter();
            Writer<T>.write(writer, message);
            return Reader<T>.read(new NetworkReader(writer.ToArraySegment()));
        }
    }

    /// <summary>The server's side of a client's connection (here: the host's own client).</summary>
    public class NetworkConnectionToClient : NetworkConnection
    {
        public NetworkConnectionToClient(int connectionId) : base(connectionId)
        {
        }

        public string address => "localhost";

        public override void Send<T>(T message, int channelId = 0)
        {
            if (this != NetworkServer.localConnection || !NetworkClient.isConnected)
            {
                Debug.LogWarning($"Send on {this}: the client is not connected.");
                return;
            }
            NetworkClient.receive(passThrough(message));
        }
    }

    /// <summary>The client's side of its connection to the server (here: the host's own server).</summary>
    public class NetworkConnectionToServer : NetworkConnection
    {
        public NetworkConnectionToServer() : base(LocalConnectionId)
        {
        }

        public override void Send<T>(T message, int channelId = 0)
        {
            NetworkConnectionToClient serverSide = NetworkServer.localConnection;
            if (serverSide == null || !NetworkServer.active)
            {
                Debug.LogError("NetworkClient Send when not connected to a server");
                return;
            }
            NetworkServer.receive(serverSide, passThrough(message));
        }
    }
}
