/*
 * Serializable inspector entry for one day-night visual. It holds the objects to show, an optional
 * skybox and an hour range, start inclusive and end exclusive, over which DayNightManager treats
 * it as active.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Aquaponics.DayNight
{
    [Serializable]
    internal class DiscreteDayNightVisual : IDayNightVisual
    {
        [SerializeField]
        private List<GameObject>    activeObjects;
        
        [SerializeField]
        private Material            skyboxMaterial;
        
        [SerializeField]
        private int                 startTime;
        
        [SerializeField]
        private int                 endTime;


        public List<GameObject> getActiveObjects()
        {
            return activeObjects;
        }

        public Material getSkyboxMaterial()
        {
            return skyboxMaterial;
        }

        public int getStartTime()
        {
            return startTime;
        }

        public int getEndTime()
        {
            return endTime;
        }
    }
}
