/*
 * Editor-created asset holding an item name and a prefab. Both are set in the inspector and
 * exposed only through getters, so code cannot change them at run time.
 */
using Quantum.Core.Data.Persistent;
using UnityEngine;

namespace Aquaponics.ConstructionSystem {
    [CreateAssetMenu(fileName = "ConstructionItemPersistent", menuName = "Hydroponics/ConstructionItemPersistent")]
    public class ConstructionItemPersistent : ScriptableObjectPersistent {
        [SerializeField] private string itemName;
        [SerializeField] private GameObject prefab;
        
        public string getItemName() {
            return itemName;
        }

        public GameObject getPrefab() {
            return prefab;
        }
    }
}
