using Mirror;

namespace Quantum.Seed.Modules.CoopHunting
{
    /// <summary>
    /// A weapon lying in the world or held by a player.
    /// </summary>
    public interface IWeapon
    {
        NetworkIdentity getNetIdentity();

        /// <summary>
        /// The player holding the weapon, or null.
        /// </summary>
        NetworkIdentity getOwner();

        /// <summary>
        /// Uses the weapon once, on the server.
        /// </summary>
        void server_attack();
    }
}
