/*
 * Cubic Bézier curve between two points, with both control points raised by a height offset so the
 * path arcs upward.
 */
using UnityEngine;
namespace Aquaponics.CurveMover
{
public class BezierCurve
{
    private Vector3 startPosition;
    private Vector3 endPosition;
    private Vector3 controlPoint1;
    private Vector3 controlPoint2;
    private float heightOffset;



    public void setCurvePoints(Vector3 _start, Vector3 _end, float _heightOffset = 0f)
    {
        startPosition   = _start;
        endPosition     = _end;
        heightOffset    = _heightOffset;

        Vector3 direction   = (endPosition - startPosition).normalized;
        float distance      = Vector3.Distance(startPosition, endPosition);
        // Control points sit one third and two thirds along the straight line, raised by the
        // offset. From (0,0,0) to (3,0,0) with offset 1, they are (1,1,0) and (2,1,0), and the
        // point at time 0.5 is (1.5,0.75,0).
        controlPoint1       = startPosition + direction * distance / 3f + Vector3.up * heightOffset;
        controlPoint2       = endPosition - direction * distance / 3f + Vector3.up * heightOffset;
    }

    public Vector3 getCurvePoint(float time)
    {
        float u     = 1f - time;
        float tt    = time * time;
        float uu    = u * u;
        float uuu   = uu * u;
        float ttt   = tt * time;
        // Bernstein form of the cubic: time 0 gives the start and time 1 gives the end.
        return uuu * startPosition + 3f * uu * time * controlPoint1 + 3f * u * tt * controlPoint2 + ttt * endPosition;
    }
}
}
