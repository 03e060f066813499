using UnityEngine;

namespace Sandbox
{
    /// <summary>
    /// Picks positions inside a box of areaSize centred on this object (axis-aligned, world units).
    /// </summary>
    public class RandomAreaPicker : MonoBehaviour, IAreaPicker
    {
        [SerializeField]
        private Vector3 areaSize = new Vector3(10f, 0f, 10f);

        public Vector3 getRandomPosition()
        {
            Vector3 _extents = areaSize * 0.5f;
            return transform.position + new Vector3(
                Random.Range(-_extents.x, _extents.x),
                Random.Range(-_extents.y, _extents.y),
                Random.Range(-_extents.z, _extents.z));
        }

        /// <summary>
        /// The point of the area nearest to the given one.
        /// </summary>
        public Vector3 getClosestPosition(Vector3 _currentPosition)
        {
            Vector3 _min = transform.position - areaSize * 0.5f;
            Vector3 _max = transform.position + areaSize * 0.5f;
            return new Vector3(
                Mathf.Clamp(_currentPosition.x, _min.x, _max.x),
                Mathf.Clamp(_currentPosition.y, _min.y, _max.y),
                Mathf.Clamp(_currentPosition.z, _min.z, _max.z));
        }

        public Vector3 getRandomPositionWithRange(Vector3 _currentPosition, float _distance)
        {
            Vector2 _offset = Random.insideUnitCircle * _distance;
            return getClosestPosition(_currentPosition + new Vector3(_offset.x, 0f, _offset.y));
        }
    }
}
