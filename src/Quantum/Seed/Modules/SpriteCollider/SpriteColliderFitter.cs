using UnityEngine;
using Quantum.Core.Objects;

namespace Quantum.Seed.Modules.SpriteCollider
{
    /// <summary>
    /// Sizes a BoxCollider to a sprite's drawn size, and can be run from the context menu.
    /// </summary>
    public class SpriteColliderFitter : MonoObject
    {
        [SerializeField] SpriteRenderer spriteRenderer;
        [SerializeField] BoxCollider boxCollider;
        [SerializeField] Vector3 extraSize;
        [SerializeField] Vector3 centerOffset;

        protected override void onStart()
        {
            base.onStart();

            if (!spriteRenderer)
            {
                spriteRenderer = GetComponent<SpriteRenderer>();
            }
            if (!boxCollider)
            {
                boxCollider = GetComponent<BoxCollider>();
            }
        }

        [ContextMenu("Fit Collider")]
        public void fitColliderToSprite()
        {
            if (!boxCollider || !spriteRenderer)
            {
                Debug.LogError("SpriteRenderer or BoxCollider missing.");
                return;
            }

            // spriteRenderer.size is the sprite's drawn size in local units. It is multiplied by
            // the world scale below.
            Vector2 _spriteSize = spriteRenderer.size;
            Vector3 _objectScale = transform.lossyScale;

            // Apply object scale to the collider size.
            float scaledWidth = (_spriteSize.x * _objectScale.x) + extraSize.x;
            float scaledHeight = (_spriteSize.y * _objectScale.y) + extraSize.y;
            // Depth reuses the collider's current z size, so each run compounds the z scale and
            // extraSize.z.
            float scaledDepth = (boxCollider.size.z * _objectScale.z) + extraSize.z;
            boxCollider.size = new Vector3(scaledWidth, scaledHeight, scaledDepth);

            // Convert world space bounds.center to local space and apply offset
            Vector3 localCenter = transform.InverseTransformPoint(spriteRenderer.bounds.center) + centerOffset;
            boxCollider.center = localCenter;
        }

    }
}
