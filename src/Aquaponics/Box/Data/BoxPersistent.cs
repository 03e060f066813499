/*
 * Designer-authored definition of one box kind, created from the asset menu. It holds a lookup
 * key, display name, spawn prefab, commodity and box type, and capacity. It also holds the carry
 * prefab, animation and hand point used while a character carries the box. DatabaseBox searches
 * these assets by id, key and type.
 */
using Aquaponics.Character;
using Aquaponics.Commodity;
using Quantum.Core.Data.Persistent;
using UnityEngine;

namespace Aquaponics.Box.Data
{
    [CreateAssetMenu(fileName = "BoxPersistent", menuName = "Aquaponics/Box/BoxPersistent")]
    public class BoxPersistent : ScriptableObjectPersistent
    {
        /// <summary>
        /// getBoxByKey returns the first asset with a matching key, so a repeated key hides later
        /// assets.
        /// </summary>
        [SerializeField]
        private string key;
        
        [SerializeField]
        private string boxName;

        [SerializeField]
        private GameObject prefab;

        [SerializeField]
        private ECommodityType commodityType;
        
        [SerializeField]
        private EBoxType boxType;
        
        /// <summary>
        /// Stored here only; BoxObject takes its capacity from the sell storages' maximum instead.
        /// </summary>
        [SerializeField]
        private int capacity;

        [Header("Carry Settings")] [SerializeField]
        private GameObject prefabCarryPoint;

        [SerializeField]
        private EAnimationParameter carryAnimation;

        [SerializeField]
        private EEquipmentPoint handCarryPoint;

        public string getBoxName()
        {
            return boxName;
        }

        public string getKey()
        {
            return key;
        }
        
        public int getCapacity()
        {
            return capacity;
        }
        
        public GameObject getPrefab()
        {
            return prefab;
        }
        
        public ECommodityType getCommodityType()
        {
            return commodityType;
        }
        
        public EBoxType getBoxType()
        {
            return boxType;
        }

        public GameObject getPrefabCarryPoint()
        {
            return prefabCarryPoint;
        }

        public EAnimationParameter getCarryAnimation()
        {
            return carryAnimation;
        }

        public EEquipmentPoint getHandCarryPoint()
        {
            return handCarryPoint;
        }
    }
}
