/*
 * Reports to the character when the animator leaves the state this behaviour is placed on. At exit
 * it passes the parameter chosen in the inspector to CharacterAnimationControl, and
 * CharacterObject turns that into equipment cleanup or a cleared flag; enter and update only defer
 * to the base class.
 */
using UnityEngine;

namespace Aquaponics.Character
{
    public class AnimationCallback : StateMachineBehaviour
    {
        [Header("OnStateExit")]
        [SerializeField]
        private EAnimationParameter animationParameter;
        
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateEnter(animator, stateInfo, layerIndex);
        }

        public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            base.OnStateUpdate(animator, stateInfo, layerIndex);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // TryGetComponent searches only the animator's own GameObject, so a
            // CharacterAnimationControl placed anywhere else never hears about the exit.
            if (animator.TryGetComponent(out CharacterAnimationControl characterAnimationControl))
            {
                characterAnimationControl.onExitAnimation(animationParameter);
            }
            
            base.OnStateExit(animator, stateInfo, layerIndex);
        }
    }
}
