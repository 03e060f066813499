/*
 * Sell kinds; Seed (1) and Harvest (2) match EBoxType by number, and EBoxType.Container (3) has no
 * counterpart here.
 */
namespace Aquaponics.Commodity
{
    public enum ECommoditySellType
    {
        None,
        Seed,
        Harvest
    }
}
