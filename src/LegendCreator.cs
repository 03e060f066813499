/*
 * Builds the on-screen control hints for cashier, box, nutrient and harvest modes. Each hint pairs
 * a named sprite tag with an action label.
 */
using Quantum.Seed.Modules.Language;

public class LegendCreator
{
    public static string getCashierLegend()
    {
        // Only the label goes through translate, so the sprite tag stays the same in every
        // language.
        return $"<sprite name=\"aqs_esc\"> {"Exit Cashier Mode".translate()}";
    }

    public static string getLegendCashierModeMoney()
    {
        string spaceLegend = $"<sprite name=\"aqs_space\"> {"Submit Given Money".translate()}";
        string rLegend = $"<sprite name=\"aqs_r\"> {"Reset Given Money".translate()}";
        // A newline separates the two hints so that each one sits on its own line.
        return $"{spaceLegend}\n{rLegend}";
    }

    public static string getLegendCashierModeCreditCard()
    {
        return $"<sprite name=\"aqs_space\"> {"Submit Transaction".translate()}";
    }

    public static string getLegendModeBox()
    {
        return $"<sprite name=\"aqs_rightClickBlackBig\"> {"Drop the Box".translate()}";
    }

    public static string getLegendModeNutrient()
    {
        return $"<sprite name=\"aqs_rightClickBlackBig\"> {"Drop the Nutrient".translate()}";
    }

    public static string getLegendCollectPlantToHarvest()
    {
        return $"<sprite name=\"aqs_plant\"> {"Collect Commodity to Harvest".translate()}";
    }
}
