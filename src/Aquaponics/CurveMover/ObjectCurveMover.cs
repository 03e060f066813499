/*
 * Static helpers that move a Transform along an arched cubic curve over a duration while blending
 * its rotation. Each public overload takes the transform's current position and rotation as the
 * start and fixes an end pose. It then builds an ObjectCurveMoverConfig and hands it to the config
 * overload. That overload runs the movement as a coroutine on the Seed singleton rather than on
 * the moved object. The coroutine steps once per frame with eased progress, then snaps to the end
 * pose and calls the completion callback.
 */
using Quantum.Core.Common;
using Quantum.Seed.Facades;
using System;
using System.Collections;
using UnityEngine;

namespace Aquaponics.CurveMover
{
    public class ObjectCurveMover
    {
        public static void curveMovement(Transform  _transform,
                                         Transform  _targetTransform,
                                         float      _duration       = .5f,
                                         float      _heightOffset   = 0f,
                                         Action     _onComplete     = null)
        {
            // The target's pose is read once here; the movement does not follow the target if it
            // moves afterwards.
            Vector3     _endPosition        = _targetTransform.position;
            Quaternion  _endRotation        = _targetTransform.rotation;

            ObjectCurveMoverConfig  _config = createConfig(_transform,
                                                           _endPosition,
                                                           _endRotation,
                                                           _duration,
                                                           _heightOffset);

            curveMovement(_transform,
                          _config,
                          _onComplete);
        }


        public static void curveMovement(Transform  _transform,
                                         Vector3    _endPosition,
                                         float      _duration       = .5f,
                                         float      _heightOffset   = 0f,
                                         Action     _onComplete     = null)
        {
            // The current rotation doubles as the end rotation, so only the position changes.
            Quaternion              _endRotation= _transform.rotation;
            ObjectCurveMoverConfig  _config     = createConfig(_transform,
                                                               _endPosition,
                                                               _endRotation,
                                                               _duration,
                                                               _heightOffset);

            curveMovement(_transform,
                          _config,
                          _onComplete);
        }


        public static void curveMovement(Transform  _transform,
                                         Vector3    _endPosition,
                                         Quaternion _endRotation,
                                         float      _duration       = .5f,
                                         float      _heightOffset   = 0f,
                                         Action     _onComplete     = null)
        {
            ObjectCurveMoverConfig  _config = createConfig(_transform,
                                                           _endPosition,
                                                           _endRotation,
                                                           _duration,
                                                           _heightOffset);
            
            curveMovement(_transform,
                          _config,
                          _onComplete);
        }


        public static void curveMovement(Transform                  _transform,
                                         ObjectCurveMoverConfig     _config,
                                         Action                     _onComplete     = null,
                                         Action<float>              _onUpdate       = null)
        {
            // StartCoroutine runs the coroutine up to its first yield immediately. With a duration
            // of zero or less, the move ends and onComplete fires before this call returns.
            DDOLSingleton<Seed>.getInstance()
                           .StartCoroutine(moveAlongCurve(_transform,
                                                          _config,
                                                          _onComplete,
                                                          _onUpdate));
        }
        
        
        private static ObjectCurveMoverConfig createConfig(Transform    _transform,
                                                           Vector3      endPosition,
                                                           Quaternion   endRotation,
                                                           float        _duration       = .5f,
                                                           float        _heightOffset   = 0f)
        {
            // The start pose is taken at the moment of the call, not when the coroutine first
            // runs.
            Vector3     _startPosition  = _transform.position;
            Quaternion  _startRotation  = _transform.rotation;
            
            return createConfig(endPosition,
                                 endRotation,
                                _duration,
                                _heightOffset,
                                _startPosition,
                                _startRotation);
        }
        
        
        private static ObjectCurveMoverConfig createConfig(Vector3     endPosition,
                                                           Quaternion  endRotation,
                                                           float       _duration,
                                                           float       _heightOffset,
                                                           Vector3     _startPosition,
                                                           Quaternion  _startRotation)
        {
            ObjectCurveMoverConfig  _config = new ObjectCurveMoverConfig(_startPosition,
                                                                         endPosition,
                                                                         _startRotation,
                                                                         endRotation,
                                                                         _duration,
                                                                         _heightOffset);
            return _config;
        }

        private static IEnumerator moveAlongCurve(Transform             _transform,
                                                  ObjectCurveMoverConfig    _config,
                                                  Action                    _onComplete,
                                                  Action<float>             _onUpdate)
        {
            float   elapsedTime = 0f;

            while (elapsedTime < _config.getDuration())
            {
                elapsedTime                     += Time.deltaTime;
               
                // Progress is clamped to 0..1 and eased with SmoothStep. With duration 0.5, 0.125
                // s elapsed gives progress 0.25, which eases to 0.15625; 0.25 s elapsed gives 0.5.
                float   _curveProgress          = Mathf.Clamp01(elapsedTime / _config.getDuration());
                float   _easedCurveProgress     = Mathf.SmoothStep(0f, 1f, _curveProgress);


                Vector3     _curvePosition  = _config.getCurvePoint(_easedCurveProgress);
                // Rotation uses the same eased progress as position, so both arrive together.
                Quaternion  _slerpRotation  = Quaternion.Lerp(_config.getStartRotation(),
                                                              _config.getEndRotation(),
                                                              _easedCurveProgress);

                // A destroyed Transform compares equal to null in Unity. The coroutine therefore
                // keeps running and its callbacks still fire if the object is destroyed mid-move.
                if (_transform != null)
                {
                    _transform.position = _curvePosition;
                    _transform.rotation = _slerpRotation;
                }
                
                // onUpdate receives the eased value, not the raw time fraction.
                _onUpdate?.Invoke(_easedCurveProgress);

                // Waits one frame before the next step.
                yield return null;
            }

            // The final snap sets the exact end pose, including when the loop never ran.
            if (_transform != null)
            {
                _transform.position = _config.getCurvePoint(1f);
                _transform.rotation = _config.getEndRotation();
            }

            _onComplete?.Invoke();
        }
    }
}
