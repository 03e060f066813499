/*
 * Names the actions a plot node can ask the player to do, grouped by dashed comment lines; its 32
 * members line up one-to-one, in the same order, with EPlotCompleteVariable.
 */
namespace Aquaponics.PlotTreeMediator
{
    public enum EPlotActionToDo
    {
        /// <summary>
        /// None is 0, so an unset value means no action.
        /// </summary>
        None,
        //----------------
        ClickStoreDoor,
        ServeCustomer,
        //----------------
        OwnBalance,
        //----------------
        AcceptHydroponicsLicense,
        /// <summary>
        /// No member has an explicit number, so inserting or moving one shifts the integer value of
        /// every member after it, and breaks the match with the other enum.
        /// </summary>
        BuildGreenhouse,
        HireCashier,
        OpenGreenhouse,
        BuyGrowbed,
        BuildGrowbed,
        OwnGrowbed,
        //----------------
        OwnAnyGrowbed,
        //----------------
        BuyPlant,
        HarvestPlant,
        SellPlant,
        //----------------
        BuyFish,
        HarvestFish,
        SellFish,
        //----------------
        AcceptAquaponicsLicense,
        HarvestGrowbed,
        DeployToShelf,
        EditPriceTag,
        //----------------
        BuyShelf,
        //----------------
        BuyAnyShelf,
        //----------------
        OwnShelfSpesific,
        //----------------
        OwnShelfType,
        //----------------
        OwnAnyShelf,
        //----------------
        BuyNutrient,
        ApplyNutrient,
        //----------------
        OwnEmployee,
        //----------------
        GetIncomeToday,
        //----------------
        SellCommodityToday,
    }
}
