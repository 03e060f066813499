/*
 * Focus text for placing a clone. One overload takes a single validity flag; the other takes three
 * separate flags for placement, distance and collision.
 */
namespace Aquaponics.FirstPersonSandbox
{
    public interface ICloneObjectMessage
    {
        string getFocusedMessage(bool _validPlacement);

        string getFocusedMessage(bool _isValidPlacement, bool _isDistanceValid, bool _isCollideWithOther);
    }
}
