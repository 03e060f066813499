/*
 * Single-method contract: adjustPosition takes no arguments and returns nothing.
 */
namespace Sandbox.DataRelation.CoopKilling
{
    public interface IWeaponLocationAdjuster
    {
        void adjustPosition();
    }
}
