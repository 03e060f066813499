using Mirror;

namespace Quantum.Seed.Modules.FSandbox
{
    /// <summary>
    /// The player's side of sandbox items: the one item it holds.
    /// </summary>
    public interface ISandboxItemInteraction
    {
        /// <summary>
        /// The held item's identity, or null.
        /// </summary>
        NetworkIdentity getHeldItemIdentity();

        ISandboxItem getHeldItem();

        void server_setHeldItem(ISandboxItem _item);
    }
}
