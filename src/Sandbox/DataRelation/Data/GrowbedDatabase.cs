/*
 * A ScriptableObject asset that lists growbed persistent definitions and can look one up by id.
 */
using Quantum.Core.Data.Persistent;
using UnityEngine;

namespace Sandbox.DataRelation.Data
{
    [CreateAssetMenu(fileName = "GrowbedDatabase", menuName = "Aquaponics/Growbed/Database", order = 0)]
    public class GrowbedDatabase : PersistentDatabase<GrowbedPersistent>
    {
        /// <summary>
        /// This scans scriptableObjectData in order and returns the first entry whose id matches,
        /// or null when none matches.
        /// </summary>
        public GrowbedPersistent find(int _persistentId)
        {
            foreach (var _persistent in scriptableObjectData)
            {
                if (_persistent.getId() == _persistentId)
                {
                    return _persistent;
                }
            }

            return null;
        }
    }
}
