/*
 * A ScriptableObject entry for one NPC type, holding a display name and the prefab that
 * DatabaseNpc returns for it.
 */
using Quantum.Core.Data.Persistent;
using UnityEngine;

namespace Aquaponics.Npc
{
    [CreateAssetMenu(fileName = "NpcPersistent", menuName = "Aquaponics/Npc/NpcPersistent")]
    public class NpcPersistent : ScriptableObjectPersistent
    {
        [SerializeField] private string npcName = "";
        [SerializeField] private GameObject prefab = null;
        
        public string getNpcName()
        {
            return this.npcName;
        }

        public GameObject getPrefab()
        {
            return this.prefab;
        }
    }
}
