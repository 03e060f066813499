/*
 * Box variant that, at start, fills the sell storage matching its commodity type with
 * non-interactive models of that commodity. It creates one model per storage slot from the
 * commodity's prefab for growth progress 0.
 */
using System.Linq;
using Aquaponics.Commodity;
using Aquaponics.StorageSell;
using UnityEngine;

namespace Aquaponics.Box
{
    public class BoxSeedObject : BoxObject
    {
        [SerializeField]
        private DatabaseCommodity databaseCommodity;

        public override void initDeployCommodity()
        {
            int commodityId = getTransient().getCommodityId();

            // -1 is the id BoxTransient.setup assigns when no commodity is set, so such a box
            // spawns nothing.
            if (sellStorages == null || commodityId == -1)
            {
                return;
            }
            
            ECommodityType commodityType = getTransient().getCommodityType();
            EStorageSellType storageType = (EStorageSellType) (commodityType == ECommodityType.Plant ? 
                EStorageSellType.Plant : EStorageSellType.Fish);

            ISellStorage sellStorage = getSellStorages().FirstOrDefault(_storage => _storage.getStorageType() == storageType);
            if (sellStorage == null)
            {
                return;
            }
            // Fills every slot up to the storage's maximum, whatever number of sub-items the
            // transient holds.
            for (int i = 0; i < sellStorage.getMaxStorageCount(); i++)
            {
                // The arguments never change between iterations, so the same prefab is used each
                // time; a null prefab leaves the slot empty.
                GameObject commodityPrefab = databaseCommodity.getCurrentPhasePrefab(commodityId, 0.0f);
                if (commodityPrefab != null)
                {
                    Transform parent = sellStorage.getContainer();
                    if (parent == null)
                    {
                        return;
                    }

                    // The copy is placed under the container, and its position and rotation are
                    // then overwritten with the container's, so every copy sits at the container's
                    // origin.
                    GameObject commodityPrefabInstance = Instantiate(commodityPrefab, parent, true);

                    // Colliders are switched off so the display models neither collide nor receive
                    // raycasts.
                    Collider[] colliders = commodityPrefabInstance.GetComponentsInChildren<Collider>();
                    foreach (Collider collider in colliders)
                    {
                        collider.enabled = false;
                    }
                    
                    Transform transform = parent.transform;
                    Vector3 position = transform.position;
                    Quaternion rotation = transform.rotation;

                    commodityPrefabInstance.transform.position = position;
                    commodityPrefabInstance.transform.rotation = rotation;

                    sellStorage.add(commodityPrefabInstance);
                }
            }
        }
    }
}
