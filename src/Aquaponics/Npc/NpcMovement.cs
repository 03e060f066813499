/*
 * Moves an NPC with a NavMeshAgent and tells a callback when it arrives. setDestination sets a
 * path, or a nearby reachable point when the target cannot be used, and starts the move coroutine.
 * That coroutine reports the agent's speed to the character each frame until arrival, then stops
 * the agent and optionally turns to a target rotation. The callback fires only after that turn. If
 * no usable point is found at all, the callback fires at once. setMovementEnabled decides whether
 * setDestination does anything.
 */
using System.Collections;
using Aquaponics.Character;
using Quantum.Core.Common;
using Quantum.Core.Objects;
using UnityEngine;
using UnityEngine.AI;

namespace Aquaponics.Npc
{
    public class NpcMovement : MonoObject
    {
        [SerializeField] private NavMeshAgent agent = null;
        private INpcReachDestination npcReachDestination = null;
        private ICharacter character = null;

        /// <summary>
        /// Gates setDestination: while false, calls are ignored and no arrival callback is ever
        /// sent.
        /// </summary>
        private bool movementEnabled = true;

        /// <summary>
        /// Length in seconds of the turn to the target rotation after arrival.
        /// </summary>
        private float rotationTime = 0.2f;

        private Quaternion? targetRotation;

        private Coroutine moveCoroutine = null;

        public void setCharacter(ICharacter _character)
        {
            this.character = _character;
        }

        #region API

        /// <summary>
        /// Disabling also stops an agent that is still on the NavMesh; the stored flag makes later
        /// setDestination calls return early.
        /// </summary>
        public void setMovementEnabled(bool _enable)
        {
            this.agent.enabled = _enable;
            if (agent.isOnNavMesh)
            {
                this.agent.isStopped = true;
            }
            
            this.movementEnabled = _enable;
        }
        
        public void setDestination(Vector3 _destination, INpcReachDestination _onNpcReachDestination, Quaternion? _rotation = null)
        {
            if (this.movementEnabled == false)
            {
                return;
            }
            
            // Only one move coroutine runs at a time, so a new destination cancels the previous
            // one, whose arrival callback is then never sent.
            if (this.moveCoroutine != null)
            {
                StopCoroutine(this.moveCoroutine);
                this.moveCoroutine = null;
            }

            this.agent.isStopped = false;

            this.targetRotation = _rotation;

            var result = this.agent.SetDestination(_destination);
            this.npcReachDestination = _onNpcReachDestination;

            if (result)
            {
                this.moveCoroutine = StartCoroutine(move());
                return;
            }

            // When the destination itself is rejected, the nearest NavMesh point within 10 units
            // of it is used instead.
            var navMeshHit = new NavMeshHit();
            float maxDistance = 10.0f;
           
            var getLocation = NavMesh.SamplePosition(_destination, out navMeshHit, maxDistance, NavMesh.AllAreas);
            if (getLocation)
            {
                this.agent.SetDestination(navMeshHit.position);
                this.moveCoroutine = StartCoroutine(move());
                return;
            }

            // No reachable point was found, so the agent is stopped and the callback is called
            // synchronously, before setDestination returns.
            stopMovement();
            this.targetRotation = null;
            if (this.npcReachDestination != null)
            {
                this.npcReachDestination.onNpcReachDestination();
            }
        }

        public bool isMoving()
        {
            // Moving means a speed above 0.1 (squared above 0.01) while a path exists; an agent
            // moving at 0.05 has a squared speed of 0.0025 and counts as stopped.
            return this.agent.velocity.sqrMagnitude > 0.01f && this.agent.hasPath;
        }
        
        #endregion

        #region Coroutine

        private IEnumerator move()
        {
            while (true)
            {
                this.character?.setMovementSpeed(this.agent.velocity.magnitude);

                // Waits for the path to finish computing before testing arrival, so a path that is
                // still pending is never read as having arrived.
                yield return new WaitUntil(() => this.agent.pathPending == false);
    
                if (hasAgentReachedDestination(this.agent))
                {
                    stopMovement();
                    
                    if (this.targetRotation != null)
                    {
                        var rotation = this.targetRotation.Value;
                        // The callback waits for this turn to finish, so listeners see the NPC
                        // already facing the target rotation.
                        yield return StartCoroutine(rotateCoroutine(rotation, this.rotationTime));
                        this.targetRotation = null;
                    }
        
                    if (this.npcReachDestination != null)
                    {
                        this.npcReachDestination.onNpcReachDestination();
                    }
                    
                    // The speed is reset to zero after the callback, so the character's movement
                    // animation stops at arrival.
                    this.character?.setMovementSpeed(0f);

                    break;
                }
                
                yield return null;
            }
        }

        private bool hasAgentReachedDestination(NavMeshAgent agent)
        {
            // Arrival needs three things: the path is computed, the remaining distance is within
            // the stopping distance, and the speed is at most 0.1. A partial path also counts, so
            // an NPC that gets as close as the NavMesh allows is treated as arrived.
            if (this.agent.pathPending == false && this.agent.remainingDistance <= agent.stoppingDistance)
            {
                if (this.agent.velocity.sqrMagnitude <= 0.01f)
                {
                    return this.agent.pathStatus is NavMeshPathStatus.PathPartial or NavMeshPathStatus.PathComplete;
                }
            }

            return false;
        }

        private void stopMovement()
        {
            this.agent.isStopped = true;
            this.agent.ResetPath();
        }

        private IEnumerator rotateCoroutine(Quaternion targetRotation, float duration)
        {
            Quaternion initialRotation = this.agent.transform.rotation;
            var elapsedTime = 0f;
            
            while (elapsedTime < duration)
            {
                // Interpolates by elapsed fraction; with the 0.2 s duration, 0.1 s in gives the
                // halfway rotation.
                var currentRotation = Quaternion.Slerp(initialRotation, targetRotation, elapsedTime / duration);
                
                rotateTo(currentRotation);
                elapsedTime += Time.deltaTime;
                yield return null;
            }
            
            // Sets the exact target after the loop, because the last frame can end with the
            // fraction just below 1.
            rotateTo(targetRotation);
        }

        private void rotateTo(Quaternion _targetRotation)
        {
            this.agent.transform.rotation = _targetRotation;
        }
        #endregion
        
        #region Setter Getter

        /// <summary>
        /// Warp moves the agent without pathing; with no agent assigned the call does nothing.
        /// </summary>
        public void teleport(Vector3 _position)
        {
            if (this.agent != null)
            {
                this.agent.Warp(_position);
            }
        }
        #endregion
    }
}
