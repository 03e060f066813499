/*
 * Three quality levels; Low is 0 and the default.
 */
namespace Aquaponics.Setting.Scripts
{
    public enum EQuality
    {
        Low, Medium, High,
    }
}
