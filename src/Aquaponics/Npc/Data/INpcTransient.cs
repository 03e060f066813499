using Quantum.Core.Data.Transient;

namespace Aquaponics.Npc.Data
{
    /// <summary>
    /// Saved state of a customer NPC.
    /// </summary>
    public interface INpcTransient : ITransient
    {
    }
}
