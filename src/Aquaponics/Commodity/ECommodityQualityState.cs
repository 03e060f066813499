/*
 * Quality states; None (0) is also the default passed by getHarvestableSameTypeCommodities.
 */
namespace Aquaponics.Commodity
{
    public enum ECommodityQualityState
    {
        None,
        Regular,
        Special
    }
}
