/*
 * Networked NPC: its character, carried equipment, current state and id, with server-side movement
 * to a destination.
 */
using Aquaponics.Character;
using UnityEngine;
using Quantum.Core.Objects;

namespace Aquaponics.Npc
{
    public interface IOnlineNpc : IQuantumNetworkBehaviour
    {
        ICharacter getCharacter();

        GameObject getCurrentCarryingEquipment();

        ENpcState getCurrentState();

        int getId();

        /// <summary>
        /// Leaving out _targetRotation passes null, which is distinct from any real Quaternion,
        /// identity included.
        /// </summary>
        void server_moveNpc(Vector3 _destination, IOnlineNpcReachDestination _npcReachDestination, Quaternion? _targetRotation = null);
    }
}
