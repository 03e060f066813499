/*
 * Wraps the character's Animator so callers address parameters by EAnimationParameter, and relays
 * state-exit reports to a registered callback. Every parameter name is the enum member's
 * ToString(), so the controller's parameters must be spelled exactly like the enum members.
 * CharacterObject registers itself as the callback in its onAwake.
 */
using Quantum.Core.Objects;
using UnityEngine;

namespace Aquaponics.Character
{
    internal class CharacterAnimationControl : MonoObject
    {
        [SerializeField]
        private Animator                animator;
        /// <summary>
        /// Stays null until setAnimationCallback runs, and onExitAnimation drops any report that
        /// arrives before then.
        /// </summary>
        private IAnimationCallback      animationCallback;

        internal void setAnimationCallback(IAnimationCallback _animationCallback)
        {
            animationCallback = _animationCallback;
        }

        internal void setMovementSpeed(float _speed, float _motionSpeed = 1)
        {
            animator.SetFloat(EAnimationParameter.Speed.ToString(), _speed);
            animator.SetFloat(EAnimationParameter.MotionSpeed.ToString(), _motionSpeed);
        }

        internal void playCarryAnimation(EAnimationParameter _eAnimationParameter)
        {
            // Clearing first leaves at most one of the five carry bools true, so switching from a
            // one-hand carry to a two-hand carry doesn't request both poses.
            resetAllCarryAnimation();
            animator.SetBool(_eAnimationParameter.ToString(), true);
        }

        internal void playAnimation(EAnimationParameter _animation)
        {
            animator.SetBool(_animation.ToString(), true);
        }

        internal void stopAnimation(EAnimationParameter _animation)
        {
            animator.SetBool(_animation.ToString(), false);
        }
        
        /// <summary>
        /// Reads back the bool parameter, so it reports what was requested, not whether the
        /// animator has actually entered that state.
        /// </summary>
        internal bool isAnimationPlaying(EAnimationParameter _animation)
        {
            return animator.GetBool(_animation.ToString());
        }

        internal void updateArmAngle(float _value)
        {
            // The value is a relative step: the current ArmAngle plus _value, clamped to 0–1. For
            // example, 0.8 with _value 0.5 gives 1.3, which is stored as 1.
            float armAngle = getFloat(EAnimationParameter.ArmAngle);
            
            armAngle += _value;
            armAngle = Mathf.Clamp01(armAngle);
            
            setFloat(EAnimationParameter.ArmAngle, armAngle);
        }

        internal float getFloat(EAnimationParameter _animation)
        {
            return animator.GetFloat(_animation.ToString());
        }
        
        internal void setFloat(EAnimationParameter _animationParameter, float _value)
        {
            animator.SetFloat(_animationParameter.ToString(), _value);
        }

        internal void resetAllCarryAnimation()
        {
            animator.SetBool(EAnimationParameter.CarryTwoHand.ToString(), false);
            animator.SetBool(EAnimationParameter.CarryLeftHand.ToString(), false);
            animator.SetBool(EAnimationParameter.CarryRightHand.ToString(), false);
            animator.SetBool(EAnimationParameter.ExtendRightHand.ToString(), false);
            animator.SetBool(EAnimationParameter.CarryTwoHandBottom.ToString(), false);
        }

        internal void onExitAnimation(EAnimationParameter _animation)
        {
            animationCallback?.onAnimationComplete(_animation);
        }
    }
}
