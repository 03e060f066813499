/*
 * Contract for picking Vector3 positions: one relative to a given point, one random, and one
 * random with a given point and distance.
 */
using UnityEngine;

namespace Sandbox
{
    public interface IAreaPicker
    {
        Vector3 getClosestPosition(Vector3 _currentPosition);
        Vector3 getRandomPosition();
        Vector3 getRandomPositionWithRange(Vector3 _currentPosition, float _distance);
    }
}
