using Aquaponics.CurveMover;
using UnityEngine;
using Xunit;

namespace Aquaponics.Tests.Framework
{
    public class CurveTests
    {
        [Fact]
        public void BezierArcStartsAndEndsOnItsPointsAndRisesByTheOffset()
        {
            BezierCurve curve = new BezierCurve();
            curve.setCurvePoints(Vector3.zero, new Vector3(3f, 0f, 0f), 1f);
            Assert.Equal(Vector3.zero, curve.getCurvePoint(0f));
            Assert.Equal(new Vector3(3f, 0f, 0f), curve.getCurvePoint(1f));
            Assert.Equal(new Vector3(1.5f, 0.75f, 0f), curve.getCurvePoint(0.5f));
        }
    }
}
