/*
 * Employee database: prefabs by persistent id, typed transient creation, default farmer priorities
 * and names.
 */
using Quantum.Core.Data.Persistent;
using System.Collections.Generic;
using UnityEngine;

namespace Hydroponic.EmployeeSystem
{
    public interface IDatabaseEmployee : IPersistentDatabase
    {
        List<GameObject> getPrefabs();
        GameObject getPrefab(int _persistentId);
        /// <summary>
        /// _trackInstance is a nullable bool defaulting to true, so callers can pass null as well
        /// as true or false.
        /// </summary>
        T createTransient<T>(int _persistentId, bool? _trackInstance = true) where T : Quantum.Core.Data.Transient.ITransient;
        List<EEmployeeFarmerStats> getFarmerPriorities(int _persistentId);
        string getName(int _persistentId);
    }
}
