/*
 * Server-side owner of shoppers. It keeps each NPC's saved record as an item in the inherited
 * inventory and tracks the spawned network object in a dictionary keyed by the same record id. New
 * NPCs get a random type and random limits, and both new and loaded NPCs are spawned at their
 * saved pose. Every mutator follows one pattern: confirm the NPC is spawned, find its record among
 * the items, change it, pass it through update, and hand the returned record back to the spawned
 * object. Before a save, live transforms are copied back into the records.
 */
using Newtonsoft.Json.Linq;
using Quantum.Core.Data.Transient;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Serialization;
using Mirror;
using Aquaponics.Npc.Data;
using System.Linq;
using Aquaponics.Character;
using Quantum.Seed.Modules.Inventory;
using Aquaponics.Commodity;

namespace Aquaponics.Npc
{
    public class OnlineNpcManager : LocalInventorySystem
    {
        [SerializeField]
        private DatabaseNpc databaseNpc;

        [SerializeField]
        private int maxNpc;

        public Action<OnlineNpc> OnNpcLoaded;

        /// <summary>
        /// Keyed by the record's own id from getId, not by the persistent id that picks the prefab.
        /// </summary>
        private readonly Dictionary<int, OnlineNpc> spawnedNpcs = new();

        public override void OnStartServer()
        {
            base.OnStartServer();
        }

        private void preparingForSave(JObject _object)
        {
            // The passed object is ignored. Only the transforms are written into the records.
            server_UpdatePositionRotationTransient();
        }

        public override void OnStartClient()
        {
            base.OnStartClient();

            // Mirror needs every spawnable prefab registered on each client before spawn messages
            // arrive, so this runs for all clients.
            registerNpcPrefabs();

            // Only the host, which is both server and client, respawns NPCs from saved records.
            if (isServer && NpcTransient.isNotEmpty())
            {
                loadNpcs();
            }
        }

        private void registerNpcPrefabs()
        {
            foreach (GameObject npcPrefab in databaseNpc.getPrefabs())
            {
                NetworkClient.RegisterPrefab(npcPrefab);
            }
        }

        protected override async void onStart()
        {
            base.onStart();

            await databaseNpc.load();
        }

        private void loadNpcs()
        {
            foreach (var kvp in NpcTransient.getInstances())
            {
                NpcTransient npcTransient = (NpcTransient)kvp.Value;
                // The record is added to the items before its object is created, so later lookups
                // by id find it.
                add(npcTransient, true);
                OnlineNpc onlineNpc = createNpcObject(npcTransient);
                OnNpcLoaded?.Invoke(onlineNpc);
            }
        }

        [Server]
        public OnlineNpc server_addNpc(Vector3 _position)
        {
            // The persistent id chooses which NPC type and prefab is used.
            int npcId = getRandomPersistentId();
            NpcTransient npcTransient = databaseNpc.createTransient<NpcTransient>(npcId, true);

            int shoppingPlanCount = generateShoppingPlanCount();
            int maxVisitRackCount = generateMaxVisitRackCount();
            npcTransient.setShoppingPlanCount(shoppingPlanCount);
            npcTransient.setMaxVisitRackCount(maxVisitRackCount);

            npcTransient.setPosition(_position);
            npcTransient.setRotation(Quaternion.identity);
            add(npcTransient, true);

            return createNpcObject(npcTransient);
        }

        private int generateShoppingPlanCount()
        {
            int min = 3;
            int max = 6;
            // Unity's integer Range excludes the maximum, so this gives 3, 4 or 5.
            return UnityEngine.Random.Range(min, max);
        }

        private int generateMaxVisitRackCount()
        {
            int min = 3;
            int max = 8;
            // Gives 3 to 7, since 8 is excluded.
            return UnityEngine.Random.Range(min, max);
        }

        private OnlineNpc createNpcObject(NpcTransient _transient)
        {
            Vector3 position = _transient.getPosition();
            Quaternion rotation = _transient.getRotation();

            GameObject instance = Instantiate(getNpcPrefab(_transient.getPersistentId()).gameObject, position, rotation);
            OnlineNpc addedNpc = instance.GetComponent<OnlineNpc>();
            // The record is attached before NetworkServer.Spawn, so the object holds its data when
            // it goes out to clients.
            addedNpc.setTransient(_transient);
            NetworkServer.Spawn(instance);
            // Indexer assignment overwrites any entry that has the same id.
            spawnedNpcs[_transient.getId()] = addedNpc;
            return addedNpc;
        }

        private GameObject getNpcPrefab(int _persistentId)
        {
            return databaseNpc.getPrefab(_persistentId);
        }

        private int getRandomPersistentId()
        {
            List<NpcPersistent> persistents = databaseNpc.getSerializableObjectPersistents();
            int rand = UnityEngine.Random.Range(0, persistents.Count);
            return persistents[rand].getId();
        }

        [Server]
        public void server_removeNpc(int _itemId)
        {
            // The network object is destroyed before the record is removed. Each step is skipped
            // on its own when its target is missing.
            server_removeObject(_itemId);
            ITransient removedNpc = getItems().FirstOrDefault(_transient => _transient.getId() == _itemId);
            if (removedNpc != null)
            {
                remove(removedNpc, true, true);
            }
        }

        [Server]
        public void server_removeAllNpc()
        {
            List<ITransient> items = getItems();
            // Ids are collected first, so the removals do not depend on the item list staying
            // unchanged while they run.
            List<int> ids = new();

            for (int i = 0; i < items.Count; i++)
            {
                ids.Add(items[i].getId());
            }

            for (int i = ids.Count - 1; i >= 0; i--)
            {
                server_removeNpc(ids[i]);
            }
        }

        private void server_removeObject(int _itemId)
        {
            if (!spawnedNpcs.ContainsKey(_itemId))
            {
                return;
            }

            NetworkServer.Destroy(spawnedNpcs[_itemId].gameObject);
            spawnedNpcs.Remove(_itemId);
        }

        [Server]
        public void server_setNpcState(int _npcId, ENpcState _state)
        {
            if (!spawnedNpcs.ContainsKey(_npcId))
            {
                return;
            }

            ITransient npc = getItems().FirstOrDefault(_transient => _transient.getId() == _npcId);
            if (npc != null)
            {
                NpcTransient npcTransient = (NpcTransient)npc;
                npcTransient.setNpcState(_state);
                // The record that update returns is the one given to the spawned object.
                npcTransient = (NpcTransient)update(npcTransient, true);
                spawnedNpcs[_npcId].setTransient(npcTransient);
            }
        }

        [Server]
        public void server_setNpcEquipment(int _npcId, int _equipmentPersistentId)
        {
            if (!spawnedNpcs.ContainsKey(_npcId))
            {
                return;
            }

            ITransient npc = getItems().FirstOrDefault(_transient => _transient.getId() == _npcId);
            if (npc != null)
            {
                IEquipmentTransient equipmentTransient = spawnedNpcs[_npcId].getCharacter().createEquipmentTransient(_equipmentPersistentId);
                NpcTransient npcTransient = (NpcTransient)npc;
                npcTransient.setEquipment(equipmentTransient);
                npcTransient = (NpcTransient)update(npcTransient, true);
                spawnedNpcs[_npcId].setTransient(npcTransient);
                // Clients are told about the equipment directly, in addition to the stored record.
                spawnedNpcs[_npcId].rpcUpdateEquipment(equipmentTransient);
            }
        }

        [Server]
        public void server_UpdatePositionRotationTransient()
        {
            // Checks at runtime as well as through the attribute, so a call made off the server
            // returns at once.
            if (!isServer)
            {
                return;
            }

            foreach (KeyValuePair<int, OnlineNpc> _npc in spawnedNpcs)
            {
                // NPCs without a matching record are skipped, so their pose is not saved.
                NpcTransient npcTransient = (NpcTransient)getItems().FirstOrDefault(_transient => _transient.getId() == _npc.Key);
                if (npcTransient != null)
                {
                    OnlineNpc npc = _npc.Value;
                    npcTransient.setPosition(npc.transform.position);
                    npcTransient.setRotation(npc.transform.rotation);
                    update(npcTransient, true);
                }
            }
        }

        /// <summary>
        /// requiresAuthority false lets any client request the removal.
        /// </summary>
        [Command(requiresAuthority = false)]
        public void cmd_removeNpcEquipment(int _npcId)
        {
            server_removeNpcEquipment(_npcId);
        }

        [Server]
        public void server_removeNpcEquipment(int _npcId)
        {
            if (!spawnedNpcs.ContainsKey(_npcId))
            {
                return;
            }

            ITransient npc = getItems().FirstOrDefault(_transient => _transient.getId() == _npcId);
            if (npc != null)
            {
                NpcTransient npcTransient = (NpcTransient)npc;
                npcTransient.setEquipment(null);
                npcTransient = (NpcTransient)update(npcTransient, true);
                spawnedNpcs[_npcId].setTransient(npcTransient);
                spawnedNpcs[_npcId].rpcUpdateEquipment(null);
            }
        }

        [Server]
        public void server_addNpcBuyedItem(int _npcId, List<ICommoditySellTransient> _commodityToBuy)
        {
            if (!spawnedNpcs.ContainsKey(_npcId))
            {
                return;
            }

            ITransient npc = getItems().FirstOrDefault(_transient => _transient.getId() == _npcId);
            if (npc != null)
            {
                NpcTransient npcTransient = (NpcTransient)npc;

                foreach (ICommoditySellTransient commodity in _commodityToBuy)
                {
                    npcTransient.addBuyShopItem(commodity);
                }

                npcTransient = (NpcTransient)update(npcTransient, true);
                spawnedNpcs[_npcId].setTransient(npcTransient);
            }
        }

        [Server]
        public void server_removeNpcBuyedItem(int _npcId, List<ICommoditySellTransient> _commodityToBuy)
        {
            if (!spawnedNpcs.ContainsKey(_npcId))
            {
                return;
            }

            ITransient npc = getItems().FirstOrDefault(_transient => _transient.getId() == _npcId);
            if (npc != null)
            {
                NpcTransient npcTransient = (NpcTransient)npc;

                foreach (ICommoditySellTransient commodity in _commodityToBuy)
                {
                    npcTransient.removeBuyShopItem(commodity);
                }

                npcTransient = (NpcTransient)update(npcTransient, true);
                spawnedNpcs[_npcId].setTransient(npcTransient);
            }
        }

        [Server]
        public void server_addVisitRackCount(int _npcId, int _count)
        {
            if (!spawnedNpcs.ContainsKey(_npcId))
            {
                return;
            }

            ITransient npc = getItems().FirstOrDefault(_transient => _transient.getId() == _npcId);
            if (npc != null)
            {
                NpcTransient npcTransient = (NpcTransient)npc;
                npcTransient.addVisitRackCount(_count);
                npcTransient = (NpcTransient)update(npcTransient, true);
                spawnedNpcs[_npcId].setTransient(npcTransient);
            }
        }

        public List<ICommoditySellTransient> server_getNpcBuyedItem(int _npcId)
        {
            if (!spawnedNpcs.ContainsKey(_npcId))
            {
                // Returns an empty list instead of null when the NPC is not spawned or has no
                // record.
                return new List<ICommoditySellTransient>();
            }

            ITransient npc = getItems().FirstOrDefault(_transient => _transient.getId() == _npcId);
            if (npc != null)
            {
                NpcTransient npcTransient = (NpcTransient)npc;
                return npcTransient.getBuyedShopItems();
            }

            return new List<ICommoditySellTransient>();
        }

        public Dictionary<int, OnlineNpc> getSpawnedNpcs()
        {
            // Hands out the live dictionary, so changes made by callers change this manager's
            // tracking.
            return spawnedNpcs;
        }

        public OnlineNpc getSpawnedNpc(int _npcId)
        {
            if (spawnedNpcs.ContainsKey(_npcId))
            {
                return spawnedNpcs[_npcId];
            }

            return null;
        }

        public bool isSpawnedNpcsFull()
        {
            // With maxNpc 0 or below, this always reports full.
            return spawnedNpcs.Count >= maxNpc;
        }

        public List<OnlineNpc> getNpcsWithState(ENpcState _npcState)
        {
            List<OnlineNpc> npcsWithState = new();
            foreach (var keyValuePair in spawnedNpcs)
            {
                // Reads the state from the spawned object, not from the stored record.
                if (keyValuePair.Value.getCurrentState() == _npcState)
                {
                    npcsWithState.Add(keyValuePair.Value);
                }
            }

            return npcsWithState;
        }

        public void OnDestroy()
        {
        }
    }
}
