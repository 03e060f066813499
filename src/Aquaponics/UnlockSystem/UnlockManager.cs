/*
 * Keeps a network-synchronized record of unlock states, grouped by a string key and identified
 * within each group by an integer persistent id. When the server starts, it copies any existing
 * UnlockTransient instances into a SyncDictionary. Clients send commands that run on the server to
 * add entries or change their unlocked flag, and any side reads the flag through isUnlocked. Each
 * change writes the list back to its own key so the dictionary records it and sends it to clients.
 * A single static instance is found lazily or registered at start.
 */
using System.Collections.Generic;
using UnityEngine;
using Mirror;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;

namespace Aquaponics.UnlockSystem
{
    public class UnlockManager : QuantumNetworkBehaviour
    {
        private static UnlockManager instance;
        public class SyncUnlockDictionary : SyncDictionary<string, List<ITransient>> { }
        /// <summary>
        /// Maps a group key to a list of UnlockTransient entries. loadUnlock and addItem keep
        /// persistent ids unique within each list, and lookups cast each element to
        /// UnlockTransient.
        /// </summary>
        public SyncUnlockDictionary syncedDictionary = new SyncUnlockDictionary();

        /// <summary>
        /// Returns the cached instance, or searches the scene on the first call; the result is null
        /// if no UnlockManager exists.
        /// </summary>
        public static UnlockManager getInstance()
        {
            if (instance == null)
            {
                instance = FindObjectOfType<UnlockManager>();
            }
            return instance;
        }

        /// <summary>
        /// Only the first registered instance is kept, and later calls are ignored.
        /// </summary>
        private static void initSingleton(UnlockManager _instance)
        {
            if (instance == null)
            {
                instance = _instance;
            }
        }

        //Server
        public override void OnStartServer()
        {
            base.OnStartServer();
            // Loading is skipped when there are no stored UnlockTransient instances.
            if (UnlockTransient.isNotEmpty())
            {
                loadUnlocks();
            }
        }


        private void loadUnlocks()
        {
            foreach (KeyValuePair<int, ITransient> pair in UnlockTransient.getInstances())
            {
                UnlockTransient transient = (UnlockTransient)pair.Value;
                loadUnlock(transient);
            }
        }

        /// <summary>
        /// Creates the key's list if it is absent, then appends the transient only if its
        /// persistent id is not already in that list. For example, a second transient with key
        /// "fish" and id 3 is logged and dropped.
        /// </summary>
        private void loadUnlock(UnlockTransient _transient)
        {
            string syncDictionaryKey = _transient.getKey();
            int persistentIdKey = _transient.getPersistentIdKey();

            if (!syncedDictionary.ContainsKey(syncDictionaryKey))
            {
                syncedDictionary.Add(syncDictionaryKey, new List<ITransient>());
            }
            if (syncedDictionary[syncDictionaryKey].FindIndex(t => (t as UnlockTransient).getPersistentIdKey() == persistentIdKey) == -1)
            {
                syncedDictionary[syncDictionaryKey].Add(_transient);
                // Adding to the list in place is not seen by the SyncDictionary; assigning the
                // list back through the indexer records a change so clients receive the updated
                // list.
                syncedDictionary[syncDictionaryKey] = syncedDictionary[syncDictionaryKey];
            }
            else
            {
                Debug.Log("Cannot add Unlock Item: Duplicate persistentId on key found");
            }
        }

        protected override void onStart()
        {
            base.onStart();
            initSingleton(this);
        }

        /// <summary>
        /// requiresAuthority = false lets any client call this, not just the object's owner; the
        /// body runs on the server.
        /// </summary>
        [Command(requiresAuthority = false)]
        public void cmdUpdateStatusUnlock(string _key, int _persistentIdKey, bool _isUnlocked)
        {
            this.updateStatusUnlock(_key, _persistentIdKey, _isUnlocked);
        }

        /// <summary>
        /// An unknown key or persistent id only logs a message and creates nothing; entries must
        /// first come from addItem or loadUnlock.
        /// </summary>
        [Server]
        private void updateStatusUnlock(string _key, int _persistentIdKey, bool _isUnlocked)
        {
            if (syncedDictionary.ContainsKey(_key))
            {
                int index = syncedDictionary[_key].FindIndex(t => (t as UnlockTransient).getPersistentIdKey() == _persistentIdKey);
                if (index != -1)
                {
                    UnlockTransient transient = (UnlockTransient)syncedDictionary[_key][index];
                    transient.setIsUnlocked(_isUnlocked);
                    syncedDictionary[_key][index] = transient;
                    syncedDictionary[_key] = syncedDictionary[_key];
                }
                else
                {
                    Debug.Log("Cannot Update Status Unlock no persistentId found");
                }
            }
            else
            {
                Debug.Log("Cannot Update Status Unlock no key found");
            }
        }


        [Command(requiresAuthority = false)]
        public void cmdAddItem(string _key, int _persistentIdKey, bool _isUnlocked)
        {
            addItem(_key, _persistentIdKey, _isUnlocked);
        }


        [Server]
        private void addItem(string _key, int _persistentIdKey, bool _isUnlocked)
        {
            if (!syncedDictionary.ContainsKey(_key))
            {
                syncedDictionary.Add(_key, new List<ITransient>());
            }
            if (syncedDictionary[_key].FindIndex(t => (t as UnlockTransient).getPersistentIdKey() == _persistentIdKey) == -1)
            {
                // Builds a fresh transient, then fills in all three attributes before storing it.
                UnlockTransient transient = UnlockTransient.make(null, true, null);
                transient.setKey(_key);
                transient.setPersistentIdKey(_persistentIdKey);
                transient.setIsUnlocked(_isUnlocked);
                syncedDictionary[_key].Add(transient);
                syncedDictionary[_key] = syncedDictionary[_key];
            }
            else
            {
                Debug.Log("Cannot add Unlock Item: Duplicate persistentId on key found");
            }
        }

        /// <summary>
        /// Reads the local synced copy, so on a client it reflects the last state received from the
        /// server. A missing key or id counts as locked.
        /// </summary>
        public bool isUnlocked(string _key, int _persistentIdKey)
        {
            if (!syncedDictionary.ContainsKey(_key))
            {
                return false; 
            }
            int index = syncedDictionary[_key].FindIndex(t =>(t as UnlockTransient).getPersistentIdKey() == _persistentIdKey);
            if (index == -1)
            {
                return false;
            }
            return ((UnlockTransient)syncedDictionary[_key][index]).isUnlocked();
        }

        /// <summary>
        /// Logs one block per key, listing every entry's key, persistent id and unlocked flag.
        /// </summary>
        public void printUnlockManager()
        {
            foreach (var pair in syncedDictionary)
            {
                string str = "---------------------\n";
                foreach (var t in pair.Value)
                {
                    UnlockTransient transient = t as UnlockTransient;
                    str += "Type:" + transient.getKey() + "\n" +
                            string.Format("PersistentId:{0}\n", transient.getPersistentIdKey()) +
                            string.Format("StatusUnlock:{0}\n", transient.isUnlocked()) +
                            "------------------------------\n";
                }
                str += "\n";
                Debug.Log(str);
            }
        }
    }
}
