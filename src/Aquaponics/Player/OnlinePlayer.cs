/*
 * Networked player component. For the local player only, it raises the start event, caches the
 * held-item interaction and hides its own renderers. It also turns vertical input into fixed
 * arm-angle steps while a two-hand carry animation plays. The character is cached in onAwake and
 * used by the carry and arm-angle helpers.
 */
using System;
using Aquaponics.Character;
using Mirror;
using Quantum.Seed.Modules.FSandbox;
using Quantum.Seed.Modules.Player;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Aquaponics.Player
{
    public class OnlinePlayer : OnlinePlayerLogic
    {
        /// <summary>
        /// Raised with the player's GameObject as sender and null args when the local player
        /// starts. The event is static, so subscribers hear about any instance.
        /// </summary>
        public static event EventHandler OnClientStarted;

        [SerializeField] private Renderer[] rendererHides;

        private ICharacter character;

        private bool takingBox;

        private ISandboxItemInteraction sandboxItemInteraction;

        public override void OnStartLocalPlayer()
        {
            base.OnStartLocalPlayer();

            OnClientStarted?.Invoke(gameObject, null);

            // Only assigned for the local player, so isHasSandboxHeldItem returns false on remote
            // instances.
            sandboxItemInteraction = GetComponentInChildren<ISandboxItemInteraction>();

            // Matikan RendererHideWhenClose
            HideRenderersWhenClose hide = GetComponentInChildren<Character.HideRenderersWhenClose>();
            if (hide != null) hide.enabled = false;

            hideRenderers();
        }


        protected override void onAwake()
        {
            base.onAwake();
            character = GetComponentInChildren<ICharacter>();
        }

        private void hideRenderers()
        {
            foreach (var renderer in rendererHides) renderer.enabled = false;
        }

        public ICharacter getCharacter()
        {
            return character;
        }

        public bool isCarryingItem<T>(out T _item) where T : UnityEngine.Component
        {
            // getCharacter returns the reference cached in onAwake, so this throws if no
            // ICharacter child was found.
            GameObject carryingEquipment = getCharacter().getCarryingEquipment();

            if (carryingEquipment != null && carryingEquipment.TryGetComponent(out T item))
            {
                _item = item;
                return true;
            }

            _item = null;
            return false;
        }


        public void OnArmAngle(InputValue value)
        {
            if (!isLocalPlayer) return;
            if (character == null) return;

            //Pastiin karakter lagi megang box or equipment
            if (character.isAnimationPlaying(EAnimationParameter.CarryTwoHand))
            {
                // Only the sign of y matters. For example, y = 0.7 gives echo -1 and weight -0.1,
                // y = -0.3 gives +0.1, and y = 0 gives 0.
                float input = value.Get<Vector2>().y;

                int echo = 0;
                if (input < 0)
                {
                    echo = 1;
                }
                else if (input > 0)
                {
                    echo = -1;
                }
                float weight = echo * 0.1f;

                character.updateArmAngle(weight);
            }
        }

        public bool isHasSandboxHeldItem()
        {
            if (sandboxItemInteraction == null) return false;
            return sandboxItemInteraction.getHeldItemIdentity();
        }

        public bool isTakingBox()
        {
            return takingBox;
        }

        public void setTakingBox(bool _value)
        {
            takingBox = _value;
        }

        public override bool Weaved() => true;
    }
}
