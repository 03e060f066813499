/*
 * Stores one unlock record, made of a group key, a persistent id and an unlocked flag, as named
 * attributes on a Transient, with typed getters and setters. setup registers the same three names
 * as multiplayer attribute keys. UnlockManager creates these records, finds them by persistent id
 * and changes the flag.
 */
using System.Collections.Generic;
using UnityEngine;
using Quantum.Core.Data.Transient;

namespace Aquaponics.UnlockSystem

{
    public class UnlockTransient : Transient<UnlockTransient>
    {
        //Json Keys for deserialization
        private const string KEY = "key";
        private const string PERSISTENT_ID_KEY = "persistent_id_key";
        private const string IS_UNLOCKED = "is_unlocked";

        protected override void setup()
        {
            base.setup();

            setMultiplayerAttributeKeys(new List<string>() { KEY, PERSISTENT_ID_KEY, IS_UNLOCKED });
        }

        public void setKey(string _key)
        {
            setAttribute(KEY, _key);
        }

        public string getKey()
        {
            return getAttribute<string>(KEY);
        }

        public void setPersistentIdKey(int _persistentIdReference)
        {
            setAttribute(PERSISTENT_ID_KEY, _persistentIdReference);
        }

        public int getPersistentIdKey()
        {
            // The type read here must match the int stored by setPersistentIdKey under the same
            // name.
            return getAttribute<int>(PERSISTENT_ID_KEY);
        }

        public void setIsUnlocked(bool _value)
        {
            setAttribute(IS_UNLOCKED, _value);
        }

        public bool isUnlocked()
        {
            return getAttribute<bool>(IS_UNLOCKED);
        }
    }
}
