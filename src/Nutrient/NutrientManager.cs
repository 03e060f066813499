/*
 * Keeps the server's list of nutrient records (pose and nutrient count) in the inherited local
 * inventory and mirrors each record as a networked NutrientObject, indexed by the record's id.
 * Clients call the cmd_ methods, which pass their arguments to server_ counterparts. Those
 * counterparts edit the record, store it with update, and reattach it to the spawned object so its
 * synchronizer redraws the visuals. On start the server waits for the nutrient database to load
 * and then spawns every stored record again. Clients register the database prefabs so that Mirror
 * spawn messages for them can be turned into local instances.
 */
using Aquaponics.StorageSell;
using Mirror;
using Quantum.Core.Data.Transient;
using Quantum.Seed.Modules.Inventory;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Nutrient
{
    public class NutrientManager : LocalInventorySystem
    {
        [SerializeField]
        private DatabaseNutrient databaseNutrient;

        /// <summary>
        /// Maps a record id to the object spawned for it. Entries are written by
        /// server_deployNutrient and dropped only by server_removeObject.
        /// </summary>
        private readonly Dictionary<int, NutrientObject> spawnedNutrient = new Dictionary<int, NutrientObject>();

        public event Action<NutrientObject, NetworkIdentity> OnNutrientObjectDeployed;

        public override void OnStartClient()
        {
            base.OnStartClient();

            // Registration lets Mirror's client build local instances when the server spawns these
            // prefabs; a prefab not registered here cannot be spawned on this client.
            registerNutrientPrefabs();
        }

        /// <summary>
        /// The await makes loadNutrients run only after the database has loaded, because spawning
        /// needs its prefab lookups.
        /// </summary>
        protected override async void onStart()
        {
            base.onStart();

            await databaseNutrient.load();

            loadNutrients();
        }

        public void setListenerNutrientClicked(INutrientObjectListener _nutrientObjectListener)
        {
            // The listener is held in a static field of NutrientObject, so one call applies to
            // every nutrient object, both existing and future.
            NutrientObject.setNutrientObjectListener(_nutrientObjectListener);
        }

        private void loadNutrients()
        {
            // Only the server rebuilds objects; clients receive them through Mirror spawning.
            if (isServer)
            {
                foreach (KeyValuePair<int, ITransient> transient in Transient<NutrientTransient>.getInstances())
                {
                    var nutrientBaseTransient = (NutrientTransient)transient.Value;
                    loadNutrient(nutrientBaseTransient);
                }
            }
        }

        private void loadNutrient(NutrientTransient _nutrientTransient)
        {
            // Adding the record first puts it in getItems, which the update and remove handlers
            // search by id.
            add(_nutrientTransient);

            server_deployNutrient(_nutrientTransient);
        }

        private void registerNutrientPrefabs()
        {
            foreach (var persistent in databaseNutrient.getPersistentList())
            {
                NetworkClient.RegisterPrefab(persistent.getPrefab());
            }
        }

        /// <summary>
        /// With requiresAuthority false, any connected client may invoke this and the other cmd_
        /// methods on the server.
        /// </summary>
        [Command(requiresAuthority = false)]
        public void cmd_deployNutrient(int _idPersistentNutrient, Vector3 _position)
        {
            server_deployNutrient(_idPersistentNutrient, _position);
        }

        [Server]
        private void server_deployNutrient(int _idPersistentNutrient, Vector3 _position)
        {
            Debug.Log("DeployNutrient");
            // A fresh record is created from the persistent entry and its rotation is reset to
            // identity, so a newly deployed nutrient always starts unrotated.
            var transient = databaseNutrient.createTransient<NutrientTransient>(_idPersistentNutrient);
            transient.setPosition(_position);
            transient.setRotation(Quaternion.identity);

            add(transient);

            server_deployNutrient(transient);
        }

        [Command(requiresAuthority = false)]
        public void cmd_updateNutrientCount(int _idPersistentNutrient, int _updateCount)
        {
            server_updateNutrientCount(_idPersistentNutrient, _updateCount);
        }

        [Server]
        private void server_updateNutrientCount(int _idNutrientTransient, int _updateCount)
        {
            // This is a linear search over the inventory items. An unknown id yields null, and
            // then nothing changes.
            var transient = (NutrientTransient)getItems().FirstOrDefault(t => t.getId() == _idNutrientTransient);
            if (transient != null)
            {
                // The record applies _updateCount and update stores it. Reattaching the record to
                // the spawned object then makes the synchronizer add or remove visual items to
                // match the new count.
                transient.updateNutrientCount(_updateCount);
                update(transient);

                // TryGetValue leaves nutrientObject null when the id has no spawned object. In
                // that case only the stored record changes.
                spawnedNutrient.TryGetValue(_idNutrientTransient, out NutrientObject nutrientObject);
                if (nutrientObject != null)
                {
                    nutrientObject.setTransient(transient);
                }
            }
        }

        /// <summary>
        /// Instantiates the prefab for the record's persistent id at the stored pose. The record is
        /// attached before NetworkServer.Spawn, and the synchronizer's refresh waits for the end of
        /// the frame, so the visuals fill in after spawning. The indexer assignment overwrites any
        /// existing entry for the same id.
        /// </summary>
        private NutrientObject server_deployNutrient(NutrientTransient _transient)
        {
            var prefabNutrient = databaseNutrient.getPrefab(_transient.getPersistentId());
            var position = _transient.getPosition();
            var rotation = _transient.getRotation();
            var instantiate = Instantiate(prefabNutrient, position, rotation);

            var nutrientObject = instantiate.GetComponent<NutrientObject>();
            nutrientObject.setTransient(_transient);

            NetworkServer.Spawn(instantiate);
            spawnedNutrient[_transient.getId()] = nutrientObject;

            return nutrientObject;
        }

        [Command(requiresAuthority = false)]
        public void cmd_updatePositionRotationNutrientTransient(int _idNutrientTransient, Vector3 _position, Quaternion _rotation)
        {
            server_updatePositionRotationNutrientTransient(_idNutrientTransient, _position, _rotation);
        }

        [Server]
        private void server_updatePositionRotationNutrientTransient(int _idNutrientTransient, Vector3 _position, Quaternion _rotation)
        {
            var transient = (NutrientTransient)getItems().FirstOrDefault(t => t.getId() == _idNutrientTransient);
            if (transient != null)
            {
                // Pose changes follow the same store-then-reattach path as count changes.
                transient.setPosition(_position);
                transient.setRotation(_rotation);
                update(transient);

                spawnedNutrient.TryGetValue(_idNutrientTransient, out NutrientObject nutrientObject);
                if (nutrientObject != null)
                {
                    nutrientObject.setTransient(transient);
                }
            }
        }

        [Command(requiresAuthority = false)]
        public void cmd_removeNutrient(int _idNutrientTransient)
        {
            server_removeNutrient(_idNutrientTransient);
        }

        [Server]
        private void server_removeNutrient(int _idNutrientTransient)
        {
            // The networked object is destroyed on the server and its clients first. For an id
            // that is not present, both this step and the inventory removal do nothing.
            server_removeObject(_idNutrientTransient);

            var transient = getItems()
                .FirstOrDefault(_transient => _transient.getId() == _idNutrientTransient);
            if (transient != null)
            {
                remove(transient);
            }
        }

        private void server_removeObject(int _itemId)
        {
            if (!spawnedNutrient.ContainsKey(_itemId))
            {
                return;
            }

            NetworkServer.Destroy(spawnedNutrient[_itemId].gameObject);
            spawnedNutrient.Remove(_itemId);
        }

        public Dictionary<int, NutrientObject> getSpawnedNutrient()
        {
            // This returns the live dictionary rather than a copy, so callers see later spawns and
            // removals, and any change they make alters the manager's map.
            return spawnedNutrient;
        }

        public GameObject getPrefabTakePoint(int _idPersistent)
        {
            return databaseNutrient.getPrefabTakePoint(_idPersistent);
        }

        public DatabaseNutrient getDatabaseNutrient()
        {
            return databaseNutrient;
        }
    }
}
