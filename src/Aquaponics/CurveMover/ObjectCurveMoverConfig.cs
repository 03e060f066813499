/*
 * Fixed description of one curved move: start and end pose, duration and arc height. The
 * constructor builds the Bézier curve once from the start, end and height, so later position
 * lookups only evaluate it. No setters exist, so neither the stored values nor the curve shape
 * change after construction.
 */
using UnityEngine;
namespace Aquaponics.CurveMover
{
    public class ObjectCurveMoverConfig
    {
        private BezierCurve bezierCurve;

        private Vector3         startPosition;
        private Vector3         endPosition;
        private Quaternion      startRotation;
        private Quaternion      endRotation;
        private float           duration;
        private float           heightOffset;
        
        public ObjectCurveMoverConfig(Vector3           _startPosition, 
                                      Vector3           _endPosition,
                                      Quaternion        _startRotation,
                                      Quaternion        _endRotation,
                                      float             _duration,
                                      float             _heightOffest)
        {
            startPosition           = _startPosition;
            endPosition             = _endPosition;
            startRotation           = _startRotation;
            endRotation             = _endRotation;
            duration                = _duration;
            heightOffset            = _heightOffest;

            // Built from the constructor arguments; getStartPosition and the other getters return
            // copies of the same values, not the curve's control points.
            bezierCurve             = new BezierCurve();
            bezierCurve.setCurvePoints(startPosition,
                                       endPosition,
                                       heightOffset);
        }
        
        
        public Vector3 getStartPosition()
        {
            return startPosition;
        }
        
        
        public Vector3 getEndPosition()
        {
            return endPosition;
        }
        
        
        public Quaternion getStartRotation()
        {
            return startRotation;
        }
        
        
        public Quaternion getEndRotation()
        {
            return endRotation;
        }
        
        
        public float getDuration()
        {
            return duration;
        }
        
        
        public float getHeightOffset()
        {
            return heightOffset;
        }
        
        
        /// <summary>
        /// Takes a parameter from 0 to 1, which ObjectCurveMover passes already eased.
        /// </summary>
        public Vector3 getCurvePoint(float _time)
        {
            return bezierCurve.getCurvePoint(_time);
        }
    }
}
