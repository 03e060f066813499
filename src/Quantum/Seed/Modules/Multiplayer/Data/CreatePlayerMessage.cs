using Mirror;

namespace Quantum.Seed.Modules.Multiplayer.Data
{
    /// <summary>
    /// Sent by a client once it is ready: the server makes that client's player.
    /// </summary>
    public struct CreatePlayerMessage : NetworkMessage
    {
    }
}
