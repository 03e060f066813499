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

            // spriteRenderer.size is the sprite's drawn size in local units, the same units
            // as the collider size.
            Vector2 _spriteSize = spriteRenderer.size;

            // Width and height stay in local units, as the transform already applies its scale.
            float width = _spriteSize.x + extraSize.x;
            float height = _spriteSize.y + extraSize.y;
            // Depth reuses the collider's current z size, so each run adds extraSize.z again.
            float depth = boxCollider.size.z + extraSize.z;
            boxCollider.size = new Vector3(width, height, depth);

            // Convert world space bounds.center to local space and apply offset
            Vector3 localCenter = transform.InverseTransformPoint(spriteRenderer.bounds.center) + centerOffset;
            boxCollider.center = localCenter;
        }

    }
}
