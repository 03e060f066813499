/*
 * Achievement names; NONE at 0 marks no achievement.
 */
namespace Aquaponics.Steam
{
    public enum EAchievement
    {
        NONE,
        BLOSSOMING_BEGGININGS
    };
}
