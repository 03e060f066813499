/*
 * Internal callback, visible only inside this assembly, that is told which animation parameter
 * finished.
 */
namespace Aquaponics.Character
{
    internal interface IAnimationCallback
    {
        void onAnimationComplete(EAnimationParameter _parameter);
    }
}
