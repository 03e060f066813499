/*
 * Internal day/night setting: an int start and end time, a list of objects to activate, and a
 * skybox material.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Aquaponics.DayNight
{
    internal interface IDayNightVisual
    {
        int getStartTime();

        int getEndTime();

        List<GameObject> getActiveObjects();

        Material getSkyboxMaterial();
    }
}
