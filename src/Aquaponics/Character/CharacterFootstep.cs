/*
 * Plays footstep and landing sounds from animation events; Unity calls OnFootstep and OnLand by
 * name from events placed on the character's clips. Both go through the SoundManager singleton,
 * tagged "SFX", at the character's position and share one volume.
 */
using Quantum.Core.Common;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.Sound;
using UnityEngine;

namespace Aquaponics.Character
{
    public class CharacterFootstep : MonoObject
    {
        [SerializeField]
        protected   float       footstepAudioVolume = 0.5f;
        [SerializeField]
        protected   AudioClip   landingAudioClip;
        [SerializeField]
        protected   AudioClip[] footstepAudioClips;
        
        private void OnFootstep(AnimationEvent animationEvent)
        {
            // Events from clips weighted 0.5 or less in a blend are ignored, so a faintly blended
            // clip adds no extra steps. An empty clip array plays nothing.
            if (animationEvent.animatorClipInfo.weight > 0.5f && footstepAudioClips.Length > 0)
            {
                // Integer Random.Range excludes its upper bound, so the index stays within
                // 0..Length-1.
                int index = Random.Range(0, footstepAudioClips.Length);
                DDOLSingleton<SoundManager>.getInstance().playAtPoint("SFX", footstepAudioClips[index], transform.position, footstepAudioVolume);
            }
        }

        private void OnLand(AnimationEvent animationEvent)
        {
            if (landingAudioClip == null)
            {
                return;
            }
            
            if (animationEvent.animatorClipInfo.weight > 0.5f)
            {
                DDOLSingleton<SoundManager>.getInstance().playAtPoint("SFX", landingAudioClip, transform.position, footstepAudioVolume);
            }
        }
    }
}
