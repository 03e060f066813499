/*
 * Keeps networked scene objects in step with growbed data records on the server. On an added
 * record it looks up the prefab by persistent id in the database from the GlassHouseManager on the
 * same GameObject, instantiates it, and passes the record and the manager's transfer methods to
 * its DeployableItem. It then spawns the object and keys it by record id; update and remove look
 * that key up and ignore ids they never spawned.
 */
using System.Collections.Generic;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;
using Sandbox.DataRelation.Data;
using UnityEngine;
using Mirror;
namespace Sandbox.DataRelation
{
    public class GrowbedDeployer : QuantumNetworkBehaviour
    {
        private GrowbedDatabase growbedDatabase;
        private GlassHouseManager glassHouseManager;
        /// <summary>
        /// Keyed by the record's getId; the persistent id only chooses the prefab.
        /// </summary>
        private Dictionary<int, GameObject> spawnedObjects = new Dictionary<int, GameObject>();
        protected override void Awake()
        {
            base.Awake();
            glassHouseManager = GetComponent<GlassHouseManager>();
            growbedDatabase = glassHouseManager.getGrowbedDatabase();
        }
        public void server_onItemAdded(ITransient _item)
        {
            // A direct cast, so a record that is not a Growbed throws InvalidCastException.
            var glassHouse = (Growbed) _item;
            var instance = Instantiate(growbedDatabase.find(glassHouse.getPersistentId()).getPrefab().gameObject);
            var deployableItem = instance.GetComponent<DeployableItem>();
            deployableItem.server_setData(glassHouse);
            deployableItem.server_setTransferFishAction(glassHouseManager.server_transferFish);
            deployableItem.server_setTransferPlantAction(glassHouseManager.server_transferPlants);
            NetworkServer.Spawn(instance);
            // The indexer overwrites any earlier entry under the same id instead of throwing.
            spawnedObjects[glassHouse.getId()] = instance;
        }
        public void server_onItemUpdated(ITransient _item)
        {
            int id = _item.getId();
            if (!spawnedObjects.ContainsKey(id))
            {
                return;
            }
            spawnedObjects[id].GetComponent<DeployableItem>().server_setData((Growbed) _item);
        }
        public void server_onItemRemoved(ITransient _item)
        {
            int id = _item.getId();
            if (!spawnedObjects.ContainsKey(id))
            {
                return;
            }
            // Despawned on all clients before the entry is dropped, so a later update with this id
            // is ignored.
            NetworkServer.Destroy(spawnedObjects[id]);
            spawnedObjects.Remove(id);
        }
    }
}
