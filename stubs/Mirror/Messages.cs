// Stand-in for Mirror's network messages (the Mirror package is not available here): the message structs
// whose readers and writers src/Mirror/GeneratedNetworkCode.cs registers, with Mirror's field names.
using System;
using UnityEngine;

namespace Mirror
{
    public interface NetworkMessage
    {
    }

    public enum SceneOperation : byte
    {
        Normal,
        LoadAdditive,
        UnloadAdditive
    }

    public struct TimeSnapshotMessage : NetworkMessage
    {
    }

    public struct ReadyMessage : NetworkMessage
    {
    }

    public struct NotReadyMessage : NetworkMessage
    {
    }

    public struct AddPlayerMessage : NetworkMessage
    {
    }

    public struct SceneMessage : NetworkMessage
    {
        public string sceneName;
        public SceneOperation sceneOperation;
        public bool customHandling;
    }

    public struct CommandMessage : NetworkMessage
    {
        public uint netId;
        public byte componentIndex;
        public ushort functionHash;
        public ArraySegment<byte> payload;
    }

    public struct RpcMessage : NetworkMessage
    {
        public uint netId;
        public byte componentIndex;
        public ushort functionHash;
        public ArraySegment<byte> payload;
    }

    public struct SpawnMessage : NetworkMessage
    {
        public uint netId;
        public bool isLocalPlayer;
        public bool isOwner;
        public ulong sceneId;
        public uint assetId;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 scale;
        public ArraySegment<byte> payload;
    }

    public struct ChangeOwnerMessage : NetworkMessage
    {
        public uint netId;
        public bool isOwner;
        public bool isLocalPlayer;
    }

    public struct ObjectSpawnStartedMessage : NetworkMessage
    {
    }

    public struct ObjectSpawnFinishedMessage : NetworkMessage
    {
    }

    public struct ObjectDestroyMessage : NetworkMessage
    {
        public uint netId;
    }

    public struct ObjectHideMessage : NetworkMessage
    {
        public uint netId;
    }

    public struct EntityStateMessage : NetworkMessage
    {
        public uint netId;
        public ArraySegment<byte> payload;
    }

    public struct NetworkPingMessage : NetworkMessage
    {
        public double localTime;
        public double predictedTimeAdjusted;
    }

    public struct NetworkPongMessage : NetworkMessage
    {
        public double localTime;
        public double predictionErrorUnadjusted;
        public double predictionErrorAdjusted;
    }

    /// <summary>A NetworkBehaviour reference as it travels: the object's netId and the component's index.</summary>
    public struct NetworkBehaviourSyncVar : IEquatable<NetworkBehaviourSyncVar>
    {
        public uint netId;
        public byte componentIndex;

        public NetworkBehaviourSyncVar(uint netId, int componentIndex)
        {
            this.netId = netId;
            this.componentIndex = (byte)componentIndex;
        }

        public bool Equals(NetworkBehaviourSyncVar other)
        {
            return other.netId == netId && other.componentIndex == componentIndex;
        }

        public bool Equals(uint netId, int componentIndex)
        {
            return this.netId == netId && this.componentIndex == componentIndex;
        }

        public override string ToString()
        {
            return $"[netId:{netId} compIndex:{componentIndex}]";
        }
    }
}
