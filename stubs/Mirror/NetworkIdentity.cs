// Stand-in for Mirror's NetworkIdentity (the Mirror package is not available here): the networked object's
// netId, its server/client/local-player/owner state and its NetworkBehaviours. All runtime state lives in
// non-serialized members, so an Instantiate copy starts unspawned.
using System;
using UnityEngine;

namespace Mirror
{
    public sealed class NetworkIdentity : MonoBehaviour
    {
        private NetworkBehaviour[] behaviourCache;

        /// <summary>Unique id of the spawned object, given by NetworkServer.Spawn; 0 before.</summary>
        public uint netId { get; internal set; }

        public bool isServer { get; internal set; }

        public bool isClient { get; internal set; }

        public bool isLocalPlayer { get; internal set; }

        /// <summary>True if the local client owns this object (the player, or authority was assigned to it).</summary>
        public bool isOwned { get; internal set; }

        /// <summary>The connection of the client that owns this object, on the server; null if none.</summary>
        public NetworkConnectionToClient connectionToClient { get; internal set; }

        internal bool sceneObject { get; set; }

        internal bool destroyCalled { get; set; }

        /// <summary>The NetworkBehaviours of this object and its children.</summary>
        public NetworkBehaviour[] NetworkBehaviours
        {
            get
            {
                if (behaviourCache != null && netId != 0)
                {
                    return behaviourCache;
                }
                NetworkBehaviour[] found = GetComponentsInChildren<NetworkBehaviour>(true);
                if (netId != 0)
                {
                    behaviourCache = found;
                }
                return found;
            }
        }

        /// <summary>Gives a client authority over this spawned object.</summary>
        public bool AssignClientAuthority(NetworkConnectionToClient conn)
        {
            if (!isServer)
            {
                Debug.LogError("AssignClientAuthority can only be called on the server for spawned objects.");
                return false;
            }
            if (conn == null)
            {
                Debug.LogError($"AssignClientAuthority for {gameObject} owner cannot be null. Use RemoveClientAuthority() instead.");
                return false;
            }
            if (connectionToClient != null && conn != connectionToClient)
            {
                Debug.LogError($"AssignClientAuthority for {gameObject} already has an owner. Use RemoveClientAuthority() first.");
                return false;
            }
            connectionToClient = conn;
            isOwned = conn == NetworkServer.localConnection;
            return true;
        }

        /// <summary>Takes authority away from the owning client (not from a player object).</summary>
        public void RemoveClientAuthority()
        {
            if (!isServer)
            {
                Debug.LogError("RemoveClientAuthority can only be called on the server for spawned objects.");
                return;
            }
            if (connectionToClient?.identity == this)
            {
                Debug.LogError("RemoveClientAuthority cannot remove authority for a player object");
                return;
            }
            connectionToClient = null;
            isOwned = false;
        }

        internal void resetState()
        {
            netId = 0;
            isServer = false;
            isClient = false;
            isLocalPlayer = false;
            isOwned = false;
            connectionToClient = null;
            destroyCalled = false;
            behaviourCache = null;
        }

        internal void invokeEach(string callback, Action<NetworkBehaviour> action)
        {
            foreach (NetworkBehaviour behaviour in NetworkBehaviours)
            {
                try
                {
                    action(behaviour);
                }
                catch (Exception e)
                {
                    Debug.LogError($"Exception in {callback} on {behaviour.GetType().Name} of {name}: {e}");
                }
            }
        }

        private void OnDestroy()
        {
            // Destroyed without NetworkServer.Destroy: unspawn it as Mirror does.
            if (isServer && !destroyCalled)
            {
                NetworkServer.unspawn(this, false);
            }
            if (NetworkClient.localPlayer == this)
            {
                NetworkClient.localPlayer = null;
            }
        }
    }
}
