/*
 * Told which nutrient object the player clicked.
 */
namespace Nutrient
{
    public interface INutrientObjectListener
    {
        void onNutrientObjectClicked(INutrientObject _nutrient);
    }
}
