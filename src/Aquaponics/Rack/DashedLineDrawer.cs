using Quantum.Core.Objects;
using UnityEngine;

namespace Aquaponics.Rack
{
    [RequireComponent(typeof(LineRenderer))]
    /// <summary>
    /// This script draws a dashed line around the selected collider's perimeter at its bottom edge,
    /// using world coordinates for accurate placement.
    /// Dash and gap lengths can be configured from the Inspector.
    /// </summary>
    public class DashedLineDrawer : MonoObject
    {
        public Collider objectCollider;
        public float dashLength = 0.2f;
        public float gapLength = 0.1f;

        [SerializeField] private LineRenderer lineRenderer;
        private Vector3[] dashedPoints; // Stores generated dashed points for Gizmos drawing

        protected override void onStart()
        {
            base.onStart();
            lineRenderer = GetComponent<LineRenderer>();
            lineRenderer.positionCount = 0;
            lineRenderer.startWidth = 0.05f;
            lineRenderer.endWidth = 0.05f;
            if (objectCollider != null)
            {
                DrawDashedLineAroundCollider();
            }
        }

        private void OnValidate()
        {
            // This runs in the editor as well, before onStart has fetched the LineRenderer, so it
            // relies on the serialized reference already being set.
            lineRenderer.positionCount = 0;
            lineRenderer.startWidth = 0.05f;
            lineRenderer.endWidth = 0.05f;
            if (objectCollider != null)
            {
                DrawDashedLineAroundCollider();
            }
        }

        /// <summary>
        /// Calculates 4 world positions at the collider's bottom edge (min.y)
        /// forming a rectangle, and creates dashed segments along them.
        /// </summary>
        void DrawDashedLineAroundCollider()
        {
            if (objectCollider == null)
            {
                return;
            }
            Bounds bounds = objectCollider.bounds;
            Vector3[] corners = new Vector3[4];
            // All four corners share bounds.min.y, which places the outline flat at the bottom of
            // the collider in world space.
            corners[0] = new Vector3(bounds.min.x, bounds.min.y, bounds.min.z);
            corners[1] = new Vector3(bounds.min.x, bounds.min.y, bounds.max.z);
            corners[2] = new Vector3(bounds.max.x, bounds.min.y, bounds.max.z);
            corners[3] = new Vector3(bounds.max.x, bounds.min.y, bounds.min.z);
            dashedPoints = CreateDashedLine(corners);
            lineRenderer.positionCount = dashedPoints.Length;
            lineRenderer.SetPositions(dashedPoints);
        }

        /// <summary>
        /// Creates dashed line segments between consecutive corner points.
        /// Each segment alternates between drawing and skipping based on dashLength and gapLength.
        /// </summary>
        Vector3[] CreateDashedLine(Vector3[] corners)
        {
            System.Collections.Generic.List<Vector3> points = new System.Collections.Generic.List<Vector3>();
            for (int i = 0; i < corners.Length; i++)
            {
                Vector3 start = corners[i];
                // The modulo wraps the last corner back to the first, so the four edges close into
                // a loop.
                Vector3 end = corners[(i + 1) % corners.Length];
                Vector3 dir = (end - start).normalized;
                float totalDistance = Vector3.Distance(start, end);
                float currentDistance = 0.0f;
                bool drawDash = true;
                // Only the start of each dash or gap is recorded, so every pair of points forms
                // one dash followed by a gap. A dash and gap length that are both zero would never
                // advance and this loop would not end.
                while (currentDistance < totalDistance)
                {
                    float len = drawDash ? dashLength : gapLength;
                    // The last piece is clipped to the edge end. For example, on a 1.0 edge with
                    // dash 0.2 and gap 0.1, the points are at 0, 0.2, 0.3, 0.5, 0.6 and 0.8, and
                    // the final dash is clipped from 0.2 to 0.1.
                    if (currentDistance + len > totalDistance)
                    {
                        len = totalDistance - currentDistance;
                    }
                    Vector3 point = start + dir * currentDistance;
                    points.Add(point);
                    currentDistance += len;
                    drawDash = !drawDash;
                }
            }
            return points.ToArray();
        }

        /// <summary>
        /// Draws red Gizmos lines along the calculated dashed points for debug visualization in the Scene view.
        /// </summary>
        void OnDrawGizmos()
        {
            if (dashedPoints == null || dashedPoints.Length == 0)
            {
                return;
            }
            Gizmos.color = Color.red;
            // Points are paired as (dash start, gap start), so stepping by two draws only the
            // dashes. A trailing unpaired point is skipped.
            for (int i = 0; i < dashedPoints.Length - 1; i += 2)
            {
                Gizmos.DrawLine(dashedPoints[i], dashedPoints[i + 1]);
            }
        }
    }
}
