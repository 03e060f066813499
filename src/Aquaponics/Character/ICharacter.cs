/*
 * Character control: it attaches equipment or an object to a hand point with an animation, plays
 * and stops animations, and sets arm angle and movement speed. It also builds equipment data from
 * a persistent id.
 */
using UnityEngine;

namespace Aquaponics.Character
{
    public interface ICharacter
    {
        /// <summary>
        /// Optional defaults such as true here are compiled into each call site, so a changed
        /// default only reaches callers once they are rebuilt.
        /// </summary>
        void carryingEquipment(IEquipmentTransient _equipment, bool _destroyEquipmentOnCompleted = true);

        void carryingObject(GameObject _deployedObject, EEquipmentPoint _point, EAnimationParameter _animation,
            bool _destroyObjectOnCompleted = true);

        GameObject getCarryingEquipment();

        Transform getCharacterPointTransform(EEquipmentPoint _point);

        bool isAnimationPlaying(EAnimationParameter _animation);

        void playAnimation(EAnimationParameter _animation);

        void stopAnimation(EAnimationParameter _animation);

        void resetCarrying();

        void updateArmAngle(float _value);

        void setMovementSpeed(float _speed, float _motionSpeed = 1f);

        IEquipmentTransient createEquipmentTransient(int _persistentId);
    }
}
