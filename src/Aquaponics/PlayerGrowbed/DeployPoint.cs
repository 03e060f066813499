/*
 * Picks Transforms to deploy objects under from a list of points set in the Inspector. A point
 * counts as taken once its Transform has any child. Callers can check whether every point is
 * taken, get the first free one, or pick one at random or in rotation.
 */
using System;
using System.Collections.Generic;
using Quantum.Core.Objects;
using UnityEngine;

namespace Aquaponics.PlayerGrowbed
{
    public class DeployPoint : MonoObject
    {
        /// <summary>
        /// Set in the Inspector. The picking methods index into this list directly, so it must hold
        /// at least one point.
        /// </summary>
        [SerializeField] private List<Transform> deployPoints = new List<Transform>();
        /// <summary>
        /// Starts at -1 so the first round-robin call moves to index 0.
        /// </summary>
        private int                              currentDeployPoint = -1;

        public bool isDeployPointFull()
        {
            var deployCount = 0;
            for (var i = 0; i < deployPoints.Count; i++)
            {
                if (deployPoints[i].childCount > 0)
                {
                    deployCount++;
                }
            }

            // An empty list gives 0 >= 0, so it counts as full.
            if (deployCount >= deployPoints.Count)
            {
                return true;
            }

            return false;
        }

        public Transform getDeployPointAvailable()
        {
            for (var i = 0; i < deployPoints.Count; i++)
            {
                if (deployPoints[i].childCount == 0)
                {
                    return deployPoints[i];
                }
            }

            // If every point is taken, this falls back to the first point.
            return deployPoints[0];
        }

        public Transform getRandomDeployPoint()
        {
            var random = UnityEngine.Random.Range(0, deployPoints.Count);
            return deployPoints[random];
        }

        public Transform getRoundRobinDeployPoint()
        {
            currentDeployPoint++;
            if (currentDeployPoint < 0)
            {
                currentDeployPoint = 0;
            }

            // Wraps past the last point, so with three points calls return 0, 1, 2, 0.
            if (currentDeployPoint >= deployPoints.Count)
            {
                currentDeployPoint = 0;
            }

            return deployPoints[currentDeployPoint];
        }
    }
}
