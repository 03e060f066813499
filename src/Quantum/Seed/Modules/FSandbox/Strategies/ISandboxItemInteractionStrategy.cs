using Mirror;
using UnityEngine;

namespace Quantum.Seed.Modules.FSandbox.Strategies
{
    /// <summary>
    /// What picking up and dropping an item does: server_ methods run on the server, rtc methods
    /// on every client (from the item's ClientRpc).
    /// </summary>
    public interface ISandboxItemInteractionStrategy
    {
        void server_pickUp(ISandboxItem _sandboxItem, NetworkIdentity _player);

        void rtcPickUp(ISandboxItem _sandboxItem, NetworkIdentity _player);

        void server_drop(ISandboxItem _sandboxItem, Vector3 _position);

        void rtcDrop(ISandboxItem _sandboxItem, Vector3 _position);
    }
}
