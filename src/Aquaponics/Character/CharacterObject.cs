/*
 * Presents one character API over the animation and equipment controls and closes the loop between
 * them. A carry request attaches an object to a point and raises a carry bool. When the animator
 * later exits that state, AnimationCallback reports through CharacterAnimationControl to
 * onAnimationComplete. That method then destroys or detaches the held object according to the flag
 * saved by the latest carry call. Equipment given by persistent id is resolved through
 * DatabaseEquipment, whose load is started in onAwake without being awaited there.
 */
using Quantum.Core.Objects;
using UnityEngine;

namespace Aquaponics.Character
{
    public class CharacterObject : MonoObject, ICharacter, IAnimationCallback
    {
        [SerializeField]
        private DatabaseEquipment           databaseEquipment;
        [Header("Animation")]
        [SerializeField]
        private CharacterAnimationControl   animationControl;
        [Header("Equipment")]
        [SerializeField]
        private CharacterEquipmentControl   equipmentControl;
        /// <summary>
        /// Shared by both carry methods and read only when a carry animation completes, so the last
        /// carry call before the exit decides whether the object is destroyed or kept.
        /// </summary>
        private bool                        destroyEquipmentOnCompleted;

        protected override void onAwake()
        {
            base.onAwake();
            
            // Registering here lets state-exit reports reach onAnimationComplete.
            animationControl.setAnimationCallback(this);
            loadDatabaseEquipment();
        }
        
        public async void loadDatabaseEquipment()
        {
            await databaseEquipment.load();
        }
        
        public void setMovementSpeed(float _speed, float _motionSpeed = 1)
        {
            animationControl.setMovementSpeed(_speed, _motionSpeed);
        }

        /// <summary>Set character to carry an equipment.</summary>
        /// <param name="_destroyEquipmentOnCompleted">Specify should the equipment be destroyed after use or not</param>
        public void carryingEquipment(IEquipmentTransient _equipment, bool _destroyEquipmentOnCompleted = true)
        {
            if (_equipment == null)
            {
                return;
            }

            // The same persistent id drives three separate database lookups. An unknown id yields
            // a null prefab, the LeftHand point and the None animation.
            int persistentId = _equipment.getPersistentId();
            GameObject prefab = databaseEquipment.getPrefab(persistentId);
            EEquipmentPoint point = databaseEquipment.getEquipmentPoint(persistentId);
            EAnimationParameter animationParameter = databaseEquipment.getAnimationParameter(persistentId);
                    
            // Deploying destroys any equipment already held before the new prefab instance is
            // attached.
            equipmentControl.deployEquipment(point, prefab);
            animationControl.playCarryAnimation(animationParameter);

            destroyEquipmentOnCompleted = _destroyEquipmentOnCompleted;
        }

        public IEquipmentTransient createEquipmentTransient(int _persistentId)
        {
            return databaseEquipment.createTransient<EquipmentTransient>(_persistentId);
        }

        /// <summary>Update arm angle. ArmAngle range 0 - 1</summary>
        public void updateArmAngle(float _value)
        {
            animationControl.updateArmAngle(_value);
        }

        public bool isAnimationPlaying(EAnimationParameter _animation)
        {
            return animationControl.isAnimationPlaying(_animation);
        }

        /// <summary>Set character to carry an object.</summary>
        /// <param name="_destroyObjectOnCompleted">Specify should the object be destroyed after use or not</param>
        public void carryingObject(GameObject _deployedObject, EEquipmentPoint _point, EAnimationParameter _animation, bool _destroyObjectOnCompleted = true)
        {
            destroyEquipmentOnCompleted = _destroyObjectOnCompleted;
            // The object is attached as given, not instantiated. A previously held object is
            // dropped from tracking without being destroyed or detached.
            equipmentControl.attachEquipment(_point, _deployedObject);
            animationControl.playCarryAnimation(_animation);
        }

        public void playAnimation(EAnimationParameter _animation)
        {
            animationControl.playAnimation(_animation);
        }

        public void stopAnimation(EAnimationParameter _animation)
        {
            animationControl.stopAnimation(_animation);
        }

        public GameObject getCarryingEquipment()
        {
            return equipmentControl.getCurrentEquipment();
        }
        
        public Transform getCharacterPointTransform(EEquipmentPoint _point)
        {
            return equipmentControl.getCharacterPoint(_point).transform;
        }

        public void resetCarrying()
        {
            // Only the animator bools are cleared; the held object stays attached.
            animationControl.resetAllCarryAnimation();
        }

        public void onAnimationComplete(EAnimationParameter _parameter)
        {
            // Parameters without a case, None included, fall through with no action.
            switch (_parameter)
            {
                // Besides releasing the object, a two-hand carry returns ArmAngle to 0, so the
                // next updateArmAngle step starts from the lowest angle.
                case EAnimationParameter.CarryTwoHand:
                    destroyOrDetachEquipment();
                    animationControl.setFloat(EAnimationParameter.ArmAngle, 0);
                    break;
                
                case EAnimationParameter.CarryLeftHand:
                case EAnimationParameter.CarryRightHand:
                case EAnimationParameter.ExtendRightHand:
                case EAnimationParameter.CarryTwoHandBottom:
                    destroyOrDetachEquipment();
                    break;
            
                // These flags are cleared on exit, so the bool is false again once the state
                // finishes and a later playAnimation has to raise it anew.
                case EAnimationParameter.TakeObjectOtherHand:
                    animationControl.stopAnimation(EAnimationParameter.TakeObjectOtherHand);
                    break;
                
                case EAnimationParameter.ShakingHeadNo:
                    animationControl.stopAnimation(EAnimationParameter.ShakingHeadNo);
                    break;
            }
        }

        private void destroyOrDetachEquipment()
        {
            if (destroyEquipmentOnCompleted)
            {
                equipmentControl.destroyCurrentEquipment();
            }
            else
            {
                equipmentControl.detachCurrentEquipment();
            }
        }
    }
}
