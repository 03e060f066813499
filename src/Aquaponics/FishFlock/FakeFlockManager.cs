/*
 * A simple flock manager that records unit GameObjects and a swim-limit vector, but does not spawn
 * fish, assign managers, set speeds or move anything. addUnit stores the unit's GameObject.
 * isUnitExist and removeUnit look units up by that same GameObject reference. createFishContainer
 * instantiates the unit prefab as a child of this object.
 */
using System.Collections.Generic;
using Quantum.Core.Common;
using Quantum.Core.Objects;
using UnityEngine;

namespace Aquaponics.FishFlock
{
    class FakeFlockManager : MonoObject, IFlockManager
    {
        [SerializeField] private FakeFlockUnit flockUnitPrefab;
        [SerializeField] private Vector3 swimLimits = new Vector3(5, 5, 5); 
        
        public List<GameObject> AllUnit { get; set; } = new List<GameObject>();


        public GameObject getGameObject()
        {
            return gameObject;
        }

        public IFlockUnit getFlockUnitPrefab()
        {
            return flockUnitPrefab;
        }

        public GameObject createFishContainer()
        {
            return Instantiate(flockUnitPrefab.gameObject, getGameObject().transform);
        }

        public void addUnit(IFlockUnit _unit)
        {
            AllUnit.Add(_unit.GameObject);
        }

        public bool isUnitExist(IFlockUnit _unit)
        {
            return AllUnit.Exists(t => t == _unit.GameObject);
        }

        public void removeUnit(IFlockUnit _unit)
        {
            // The null-conditional passes null to Remove for a null unit instead of throwing.
            AllUnit.Remove(_unit?.GameObject);
        }

        public void setSwimLimits(Vector3 _swimLimits)
        {
            swimLimits = _swimLimits;
        }

        public Vector3 getSwimLimits()
        {
            return swimLimits;
        }

        public List<GameObject> getAllUnit()
        {
            return AllUnit;
        }
    }
}
