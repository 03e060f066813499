// Stand-in for Mirror's attributes (the Mirror package is not available here). They are plain markers: one
// process is server and local client, so [Command], [ClientRpc] and [Server] methods simply run when called,
// as they do on a host. SyncVar hooks are fired by the frame check in NetworkBehaviour.cs.
using System;

namespace Mirror
{
    public enum SyncDirection
    {
        ServerToClient,
        ClientToServer
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SyncVarAttribute : Attribute
    {
        public string hook;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CommandAttribute : Attribute
    {
        public int channel = 0;
        public bool requiresAuthority = true;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ClientRpcAttribute : Attribute
    {
        public int channel = 0;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ServerAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ClientCallbackAttribute : Attribute
    {
    }
}
