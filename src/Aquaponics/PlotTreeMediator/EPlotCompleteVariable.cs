/*
 * Names the progress variables that mark plot actions done; each member has the same position and
 * integer value as its counterpart in EPlotActionToDo, e.g. BuyGrowbed and GrowbedBought are both
 * 8.
 */
namespace Aquaponics.PlotTreeMediator
{
    public enum EPlotCompleteVariable
    {
        /// <summary>
        /// None at 0 pairs with EPlotActionToDo.None.
        /// </summary>
        None,
        //----------------
        StoreDoorClicked,
        CustomerServed,
        //----------------
        BalanceOwned,
        //----------------
        HydroponicsLicenseAccepted,
        GreenhouseBuilt,
        CashierHired,
        GreenhouseOpened,
        GrowbedBought,
        GrowbedBuilt,
        GrowbedOwned,
        //----------------
        GrowbedOwnedAny,
        //----------------
        PlantBought,
        PlantHarvested,
        PlantSold,
        //----------------
        FishBought,
        FishHarvested,
        FishSold,
        //----------------
        AquaponicsLicenseAccepted,
        GrowbedHarvested,
        CommodityShelfDeployed,
        PriceTagEdited,
        //----------------
        ShelfBought,
        //----------------
        AnyShelfBought,
        //----------------
        ShelfOwnedSpesific,
        //----------------
        ShelfOwnedType,
        //----------------
        ShelfOwnedAny,
        //----------------
        NutrientBought,
        /// <summary>
        /// NutrientApply pairs with ApplyNutrient at value 28; the members after it continue the
        /// match up to 31.
        /// </summary>
        NutrientApply,
        //----------------
        EmployeeOwned,
        //----------------
        IncomeToday,
        //----------------
        CommoditySoldToday,
    }
}
