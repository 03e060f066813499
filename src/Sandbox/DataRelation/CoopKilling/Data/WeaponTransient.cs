/*
 * Runtime weapon record whose name and prefab are read from attribute storage under string keys.
 */
#region

using System.Collections.Generic;
using Quantum.Core.Data.Transient;
using UnityEngine;

#endregion

namespace Sandbox.DataRelation.CoopKilling.Data
{
    public class WeaponTransient : Transient<WeaponTransient>
    {
        private const string NAME = "name";
        private const string WEAPON_PREFAB = "weapon_prefab";

        protected override void setup()
        {
            base.setup();

            // Only the name key is registered as a multiplayer attribute; the prefab key is not in
            // this list.
            setMultiplayerAttributeKeys(new List<string>
            {
                NAME
            });
        }

        public string getName()
        {
            return getAttribute<string>(NAME);
        }

        public GameObject getWeaponPrefab()
        {
            return getAttribute<GameObject>(WEAPON_PREFAB);
        }
    }
}
