/*
 * ScriptableObject database of weapon definitions, with lookup by persistent id and random
 * selection.
 */
#region

using Quantum.Core.Data.Persistent;
using UnityEngine;
using Random = UnityEngine.Random;

#endregion

namespace Sandbox.DataRelation.CoopKilling.Data
{
    [CreateAssetMenu(fileName = "WeaponDatabase", menuName = "Sandbox/Weapon/Database", order = 0)]
    public class WeaponDatabase : PersistentDatabase<WeaponPersistent>
    {
        public WeaponPersistent find(int _persistentId)
        {
            foreach (var persistent in scriptableObjectData)
            {
                // A linear scan returns the first match, and an unknown id yields null.
                if (persistent.getId() == _persistentId)
                {
                    return persistent;
                }
            }

            return null;
        }

        public WeaponPersistent getRandom()
        {
            if (scriptableObjectData.Count == 0)
            {
                return null;
            }
            
            // The integer Random.Range excludes its upper bound, so with three entries the index
            // is 0, 1 or 2.
            var _randomIndex = Random.Range(0, scriptableObjectData.Count);
            return scriptableObjectData[_randomIndex];
        }
    }
}
