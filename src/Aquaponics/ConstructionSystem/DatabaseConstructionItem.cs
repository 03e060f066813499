/*
 * Editor asset listing construction item definitions. getPrefab scans the list for the first entry
 * whose id matches, so the earliest duplicate wins, and returns null when no entry matches.
 */
using System.Linq;
using Quantum.Core.Data.Persistent;
using UnityEngine;

namespace Aquaponics.ConstructionSystem
{
    [CreateAssetMenu(fileName = "DatabaseConstructionItem", menuName = "Hydroponics/DatabaseConstructionItem")]
    public class DatabaseConstructionItem: PersistentDatabase<ConstructionItemPersistent>
    {
        public int getCount()
        {
            return scriptableObjectData.Count;
        }

        public GameObject getPrefab(int _idTypeItem)
        {
            ConstructionItemPersistent constructionItemPersistent =
                scriptableObjectData.FirstOrDefault(_data => _data.getId() == _idTypeItem);

            return constructionItemPersistent?.getPrefab();
        }
    }
}
