/*
 * Spawns online NPCs on the server at random intervals. server_startDeployNpc starts a single loop
 * coroutine. Before each spawn the loop checks that the spawner is not paused and that
 * OnlineNpcManager is not full. A spawn asks the manager for a new NPC at a randomly chosen deploy
 * point and passes it to the listener. Remove points are a copy of the deploy points, taken on
 * awake, for callers that need an exit location.
 */
using System.Collections;
using System.Collections.Generic;
using Mirror;
using Quantum.Core.Objects;
using UnityEngine;

namespace Aquaponics.Npc
{
    public class NpcSpawner : MonoObject
    {
        /// <summary>
        /// x is the minimum and y the maximum wait in seconds between spawns.
        /// </summary>
        [SerializeField] private Vector2 intervalDeployNpc = new Vector2(10, 15);
        [SerializeField] List<Transform> npcDeployPoints = null;
        private List<Transform> npcRemovePoints = null;

        [SerializeField] public OnlineNpcManager onlineNpcManager = null;

        private Coroutine spawningCoroutine = null;

        private IListenerNpcSpawner listenerNpcSpawner = null;

        private bool paused = false;


        #region API

        public void setListenerNpcSpawner(IListenerNpcSpawner _listener)
        {
            listenerNpcSpawner = _listener;
        }

        #endregion

        protected override void onAwake()
        {
            base.onAwake();
            // A separate list holding the same transforms, so changing one list later does not
            // change the other.
            npcRemovePoints = new List<Transform>(npcDeployPoints);
        }

        #region Server

        [Server]
        public void server_startDeployNpc()
        {
            // Prevents a second concurrent spawn loop when start is called again.
            if (spawningCoroutine != null)
            {
                return;
            }

            spawningCoroutine = StartCoroutine(deployNpcWithRandomInterval());
        }

        #endregion

        #region Coroutine

        private IEnumerator deployNpcWithRandomInterval()
        {
            while (true)
            {
                var minIntervalDeployNpc = this.intervalDeployNpc.x;
                
                if (isCanSpawnNpc())
                {
                    var maxIntervalDeployNpc = this.intervalDeployNpc.y;

                    // The float overload of Random.Range includes both ends, so with (10, 15) a
                    // spawn waits anywhere from 10 to 15 seconds.
                    var randomInterval = Random.Range(minIntervalDeployNpc, maxIntervalDeployNpc);

                    yield return new WaitForSeconds(randomInterval);

                    deployNpc();
                }
                else
                {
                    // When spawning is blocked, the loop checks again after the minimum interval,
                    // 10 seconds by default.
                    yield return new WaitForSeconds(minIntervalDeployNpc);
                }
            }
        }

        private bool isCanSpawnNpc()
        {
            // Pausing only makes this check fail; the coroutine keeps running and spawning resumes
            // on the next check after resume.
            return this.paused == false && this.onlineNpcManager.isSpawnedNpcsFull() == false;
        }

        #endregion

        #region Pause

        public void pause()
        {
            this.paused = true;
        }

        public void resume()
        {
            this.paused = false;
        }

        #endregion


        #region Server Function

        public void server_stopDeployNpc()
        {
            if (spawningCoroutine != null)
            {
                StopCoroutine(spawningCoroutine);
                spawningCoroutine = null;
            }
        }

        private void deployNpc()
        {
            Vector3 deployPoint = getNpcDeployPoint().position;
            
            // The manager creates the NPC; the spawner only chooses where it appears and tells the
            // listener.
            var onlineNpc = onlineNpcManager.server_addNpc(deployPoint);
            this.listenerNpcSpawner?.onNpcSpawned(onlineNpc);
        }

        private Transform getNpcDeployPoint()
        {
            if (npcDeployPoints == null)
            {
                // With no point list, the spawner's own transform is used as the location.
                return transform;
            }
            
            // The int overload of Random.Range excludes its upper bound, so each index from 0 to
            // Count-1 is equally likely.
            var index = Random.Range(0, npcDeployPoints.Count);
            return npcDeployPoints[index];
        }

        public Transform getNpcRemovePoint()
        {
            if (npcRemovePoints == null)
            {
                return transform;
            }
            var index = Random.Range(0, npcRemovePoints.Count);
            return npcRemovePoints[index];
        }

        #endregion
    }
}
