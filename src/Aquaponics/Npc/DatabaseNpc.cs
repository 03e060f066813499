/*
 * A ScriptableObject database of NpcPersistent entries that returns NPC prefabs, either by the
 * entry's persistent id or as a list of all of them.
 */
using System.Collections.Generic;
using System.Linq;
using Quantum.Core.Data.Persistent;
using UnityEngine;

namespace Aquaponics.Npc
{
    [CreateAssetMenu(fileName = "DatabaseNpc", menuName = "Aquaponics/Npc/DatabaseNpc")]
    public class DatabaseNpc : PersistentDatabase<NpcPersistent>
    {
        public GameObject getPrefab(int _idPersistent)
        {
            // If two entries share an id, the first one in list order wins; if no entry has the
            // id, null is returned.
            var persistent = getSerializableObjectPersistents().FirstOrDefault(_p => _p.getId() == _idPersistent);

            if (persistent != null)
            {
                return persistent.getPrefab();
            }

            return null;
        }

        public List<GameObject> getPrefabs()
        {
            // Builds one element per entry in database order, so an entry whose prefab is unset
            // adds a null.
            var prefabs = new List<GameObject>();
            foreach (var persistent in getSerializableObjectPersistents())
            {
                prefabs.Add(persistent.getPrefab());
            }

            return prefabs;
        }
    }
}
