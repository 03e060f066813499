/*
 * Lock state of a nutrient purchase entry; LOCKED is 0, the default.
 */
namespace Aquaponics.Tablet
{
    public enum BuyNutrientState
    {
        LOCKED,
        UNLOCKED
    }
}
