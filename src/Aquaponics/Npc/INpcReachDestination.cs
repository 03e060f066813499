/*
 * Parameterless arrival callback; IOnlineNpcReachDestination is the form that names the NPC.
 */
using Aquaponics.Character;

namespace Aquaponics.Npc
{
    public interface INpcReachDestination
    {
        void onNpcReachDestination();
    }
}
