/*
 * Serializable weapon definition that holds a display name and the prefab instantiated for it,
 * read through getters.
 */
#region

using System;
using Quantum.Core.Data.Persistent;
using UnityEngine;

#endregion

namespace Sandbox.DataRelation.CoopKilling.Data
{
    [Serializable]
    public class WeaponPersistent : SerializableObjectPersistent
    {
        [SerializeField]
        private string name;

        [SerializeField]
        private GameObject weapon_prefab;

        public string getName()
        {
            return name;
        }

        public GameObject getWeaponPrefab()
        {
            return weapon_prefab;
        }
    }
}
