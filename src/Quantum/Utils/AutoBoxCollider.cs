/*
 * Adds a BoxCollider to an object, sized to the combined renderer bounds of the object and all its
 * children and scaled per axis by _sizeScale. _onCompleted runs only when at least one renderer
 * was found; otherwise a warning is logged and no collider is added.
 */
using System;
using UnityEngine;

namespace Quantum.utils
{
    public class AutoBoxCollider
    {
        public static void generateCollider(GameObject _object, Vector3 _sizeScale, Action _onCompleted = null)
        {
            // Initialize the combined bounds.
            Bounds combinedBounds = new();
            // The default Bounds is a zero-size box at the origin. The first renderer's bounds
            // therefore replace it, because encapsulating into it would stretch the box out to the
            // origin.
            bool firstBoundsSet = false;

            // Get all renderers in the object and its children.
            Renderer[] renderers = _object.GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in renderers)
            {
                if (!firstBoundsSet)
                {
                    combinedBounds = renderer.bounds;
                    firstBoundsSet = true;
                }
                else
                {
                    combinedBounds.Encapsulate(renderer.bounds);
                }
            }

            // Check if bounds were encapsulated successfully.
            if (firstBoundsSet)
            {
                // Add and configure the Box Collider.
                BoxCollider boxCollider = _object.AddComponent<BoxCollider>();
                Vector3 size = combinedBounds.size;
                // Per-axis scaling: bounds of 2x1x4 with scale (1, 0.5, 1) give a collider size of
                // 2x0.5x4.
                Vector3 newSize = new Vector3(size.x * _sizeScale.x, size.y * _sizeScale.y, size.z * _sizeScale.z);
                boxCollider.size = newSize;
                // The centre is the world-space offset from the object's position to the middle of
                // the combined bounds.
                boxCollider.center = combinedBounds.center - _object.transform.position;

                if (_onCompleted != null)
                {
                    _onCompleted();
                }
            }
            else
            {
                Debug.LogWarning("No child objects with a Renderer component found.");
            }
        }
    }
}
