/*
 * Steers one fish each frame, and only after MyManager has been set by assignFlock or by
 * FlockManager.deployFish. Update picks one of three cases in priority order. Outside the
 * manager's box, the fish turns back toward the centre. With an obstacle ahead on the obstacleFish
 * layers, it turns to the direction reflected off the hit surface. Otherwise it swims freely,
 * sometimes re-rolling its speed and sometimes applying the flock rules. In every case it then
 * moves forward by speed. ApplyRules combines cohesion toward neighbours and the manager's goal,
 * separation from very close neighbours, and averaging of neighbour speeds.
 */
using Quantum.Core.Objects;
using UnityEngine;

namespace Aquaponics.FishFlock
{
    public class FlockUnit : MonoObject, IFlockUnit
    {
        public FlockManager MyManager { get; set; }
        private float speed;
        private bool turning;
        private float rotationSpeed;
        /// <summary>
        /// A single-slot buffer, so the per-frame raycast allocates nothing and records at most one
        /// hit.
        /// </summary>
        private readonly RaycastHit[] raycastHitsAllocations = new RaycastHit[1];

        public GameObject GameObject => gameObject;

        #region Update

        private void Update()
        {
            if (MyManager == null)
                return;

            Vector3 direction = Vector3.zero;
            
            // The boundary check comes first, so being outside the box overrides any obstacle
            // response.
            if (!MyManager.IsPositionInsideSwimLimitMatrix(transform.position))
            {
                turning = true;
                // Points from the fish to the manager's centre, not to the nearest edge.
                direction = MyManager.transform.position - transform.position;
                rotationSpeed = MyManager.rotationSpeedBoundary;
            }
            else if (Physics.RaycastNonAlloc(
                         transform.position, transform.forward, 
                         raycastHitsAllocations, MyManager.distanceObstacle, MyManager.obstacleFish) > 0)
            {
                turning = true;
                // Mirrors the current heading across the hit surface's normal, so the fish turns
                // away at the same angle it approached.
                direction = Vector3.Reflect(transform.forward, raycastHitsAllocations[0].normal);
                rotationSpeed = MyManager.rotationSpeedObstacle;
            }
            else
            {
                turning = false;
                // Free swimming uses the boundary rotation speed, which ApplyRules then uses for
                // its own turn.
                rotationSpeed = MyManager.rotationSpeedBoundary;
            }

            // The Slerp blend t is rotationSpeed * deltaTime. For example, 2 * 0.016 = 0.032 of
            // the remaining angle per frame, so a turn eases in over many frames.
            if (turning)
            {
                // Rotate into direction
                transform.rotation = Quaternion.Slerp(
                    transform.rotation, 
                    Quaternion.LookRotation(direction),
                    rotationSpeed * Time.deltaTime);
            }
            else
            {
                // Randomize speed
                if (Random.Range(0.0f, 100.0f) < 10.0f)
                {
                    // About 10% of free-swimming frames pick a new speed; speed changes only here
                    // and in ApplyRules.
                    speed = Random.Range(MyManager.minSpeed, MyManager.maxSpeed);
                }

                // Apply flock rules
                if (Random.Range(0.0f, 100.0f) < 20.0f)
                {
                    ApplyRules();
                }
            }

            // Apply movement
            transform.Translate(0.0f, 0.0f, Time.deltaTime * speed);
        }
        
        private void ApplyRules()
        {
            // Snapshots the manager's list so that it is only read during the loop.
            GameObject[] gos = MyManager.AllUnit.ToArray();
            Vector3 vcenter = Vector3.zero;
            Vector3 vAvoid = Vector3.zero;
            // Starts at 0.01 rather than 0. For example, two neighbours at speeds 1 and 2 give
            // 3.01 / 2 = 1.505.
            float gSpeed = 0.01f;
            float dist;
            int groupSize = 0;
            
            foreach (GameObject go in gos)
            {
                if (go != gameObject)
                {
                    dist = Vector3.Distance(go.transform.position, transform.position);
                    if (dist <= MyManager.neighbourDistance)
                    {
                        vcenter += go.transform.position;
                        groupSize++;

                        if (dist < 1.0f)
                        {
                            // Each very close neighbour adds a push equal to the offset between
                            // them. A neighbour 0.5 away therefore pushes half as hard as one 1.0
                            // away.
                            vAvoid += transform.position - go.transform.position;
                        }

                        // Every other entry in AllUnit must carry a FlockUnit component; without
                        // one, fs is null and reading its speed throws.
                        FlockUnit fs = go.GetComponent<FlockUnit>();
                        gSpeed += fs.speed;
                    }
                }
            }

            if (groupSize > 0)
            {
                // The neighbour average plus the offset to goalPos. For example, neighbours
                // centred at (2,0,0), the fish at the origin and the goal at (0,0,4) give (2,0,4).
                vcenter = vcenter / groupSize + (MyManager.goalPos - transform.position);
                speed = gSpeed / groupSize;

                Vector3 direction = (vcenter + vAvoid) - transform.position;
                // LookRotation needs a non-zero vector, so the turn is skipped when all pulls
                // cancel out.
                if (direction != Vector3.zero)
                    transform.rotation = Quaternion.Slerp(
                        transform.rotation, 
                        Quaternion.LookRotation(direction),
                        rotationSpeed * Time.deltaTime);
            }
        }

        #endregion

        #region Gizmo

        // Draw a red line showing the obstacle detection range
        private void OnDrawGizmos()
        {
            // Unassigned units draw nothing, because the range comes from the manager.
            if (MyManager == null)
                return;
            
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, 
                transform.position + transform.forward * MyManager.distanceObstacle);
        }

        #endregion

        public void initializeSpeed(float _speed)
        {
            speed = _speed;
        }

        public void assignFlock(IFlockManager flockManager)
        {
            // Any manager that is not a FlockManager becomes null, which makes Update return at
            // once.
            MyManager = flockManager as FlockManager;
        }
    }
}
