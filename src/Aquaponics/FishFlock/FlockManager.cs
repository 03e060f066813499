/*
 * Keeps a flock of units inside a box centred on this transform. getSwimLimitMatrix encodes that
 * box, and spawning, the inside test and the gizmo all share it. Units join through deployFish or
 * addUnit and are tracked in AllUnit, which every FlockUnit scans for neighbours. Each FlockUnit
 * also reads the public speed, distance and rotation settings every frame. In Update, goalPos is
 * moved from time to time to a random point in the box, and units steer toward it.
 */
using System.Collections.Generic;
using Quantum.Core.Objects;
using UnityEngine;

namespace Aquaponics.FishFlock
{
   
    public class FlockManager : MonoObject, IFlockManager
    {
        public LayerMask obstacleFish;

        [SerializeField] private FlockUnit flockUnitPrefab;
        /// <summary>
        /// These are half-extents, because the matrix scales by swimLimits * 2. The default (5,5,5)
        /// gives a 10 x 10 x 10 box.
        /// </summary>
        [SerializeField] private Vector3 swimLimits = new Vector3(5, 5, 5);
        
        public List<GameObject> AllUnit { get; set; } = new List<GameObject>();
        /// <summary>
        /// Set to this manager's position in onStart, then re-picked at random in Update.
        /// ApplyRules pulls units toward it.
        /// </summary>
        public Vector3 goalPos;

        #region Fish Settings

        [Header("Fish Settings")]
        [Range(0.0f, 5.0f)]
        public float minSpeed;
        [Range(0.0f, 5.0f)]
        public float maxSpeed;
        [Range(0.0f, 10.0f)]
        public float neighbourDistance;
        [Range(0.0f, 5.0f)]
        public float rotationSpeedBoundary;
        [Range(0.01f, 50.0f)]
        public float distanceObstacle;
        [Range(0.0f, 5.0f)]
        public float rotationSpeedObstacle;

        public GameObject getGameObject()
        {
            return gameObject;
        }

        public IFlockUnit getFlockUnitPrefab()
        {
            return flockUnitPrefab;
        }

        #endregion

        protected override void onStart()
        {
            base.onStart();
            goalPos = transform.position;
        }

        /// <summary>
        /// Builds one unit from two parts: a container from the unit prefab at a random point in
        /// the box, and the given fish model as its child. The container is then parented under
        /// this manager and recorded in AllUnit.
        /// </summary>
        private void deployFish(GameObject _fish)
        {
            Vector3 pos = getRandomPosition();
            GameObject newFlockUnit = Instantiate(flockUnitPrefab.gameObject, pos, Quaternion.identity);

            // The manager is set directly here, so speed is not rolled as it is in addUnit.
            newFlockUnit.GetComponent<FlockUnit>().MyManager = this;

            GameObject fish = Instantiate(_fish, pos, Quaternion.identity);

            fish.transform.parent = newFlockUnit.transform;
            fish.transform.localPosition = Vector3.zero;
            // The model sits at the container's origin and is turned 270 degrees about its own Y
            // axis relative to the container.
            fish.transform.Rotate(new Vector3(0, 270, 0), Space.Self);
            
            newFlockUnit.transform.parent = transform;
            
            AllUnit.Add(newFlockUnit);
        }
        
         private Vector3 getRandomPosition()
        {
            // A point in the unit cube from -0.5 to 0.5 on each axis, mapped through the limit
            // matrix onto the swim volume.
            Vector3 randomPosition = new Vector3(
                Random.Range(-0.5f, 0.5f), 
                Random.Range(-0.5f, 0.5f), 
                Random.Range(-0.5f, 0.5f));

            return getSwimLimitMatrix().MultiplyPoint3x4(randomPosition);
        }

        public Matrix4x4 getSwimLimitMatrix()
        {
            // Maps the unit cube onto the swim box. For example, the local point (0.5, 0, 0) with
            // swimLimits.x = 5 is scaled by 10 to 5 units from the centre along the manager's
            // rotated x-axis.
            return Matrix4x4.TRS(transform.position, transform.rotation, swimLimits * 2);
        }

        public bool IsPositionInsideSwimLimitMatrix(Vector3 worldPosition)
        {
            var localMatrix = getSwimLimitMatrix();
            // The inverse maps a world point back into unit-cube space, where the box spans -0.5
            // to 0.5 on each axis.
            var inverseMatrix = localMatrix.inverse;

            var inside = Vector3.zero;
            
            inside = inverseMatrix.MultiplyPoint3x4(worldPosition);

            // For example, a point 6 units out along x with swimLimits.x = 5 maps to 0.6, so it
            // counts as outside. Points exactly on a face count as inside.
            return Mathf.Abs(inside.x) <= 0.5F && Mathf.Abs(inside.y) <= 0.5F && Mathf.Abs(inside.z) <= 0.5F;
        }

        #region Update

        public void Update()
        {
            // The chance is rolled once per frame, so how often the goal moves depends on the
            // frame rate.
            if (Random.Range(0.0f, 100.0f) < 10.0f)
            {
                goalPos = getRandomPosition();
            }
        }

        #endregion

        #region Gizmo

        private void OnDrawGizmos()
        {
            // Make boundary gizmo
            Gizmos.color = new Color (0.4f, 0.4f, 0.8f, 0.3f);
            Gizmos.matrix = getSwimLimitMatrix();
            // Because Gizmos.matrix is the swim matrix, a unit cube at the origin outlines exactly
            // the volume that IsPositionInsideSwimLimitMatrix tests.
            Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
        }

        #endregion

        /// <summary>
        /// Order: the unit first gets this manager and a random speed between minSpeed and
        /// maxSpeed, and only then is added to AllUnit.
        /// </summary>
        public void addUnit(IFlockUnit _unit)
        {
            _unit.assignFlock(this);
            _unit.initializeSpeed(Random.Range(minSpeed, maxSpeed));
            AllUnit.Add(_unit.GameObject);
        }

        public bool isUnitExist(IFlockUnit _unit)
        {
            // Matches by GameObject reference, the same key that addUnit stores.
            return AllUnit.Exists(t => t == _unit.GameObject);
        }

        public void removeUnit(IFlockUnit _unit)
        {
            AllUnit.Remove(_unit?.GameObject);
        }

        public GameObject createFishContainer()
        {
            // Only instantiates a container under this object. It has no manager and is not in
            // AllUnit until it is passed to addUnit.
            return Instantiate(flockUnitPrefab.gameObject, getGameObject().transform);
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
