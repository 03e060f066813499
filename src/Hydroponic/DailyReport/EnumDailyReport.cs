/*
 * Daily report rows; values run 0 to 16 in declaration order, so TOTAL_PROFIT is 8 and the rack,
 * nutrient, hire, sale and box rows come after it.
 */
namespace Hydroponic.DailyReport
{
    public enum EnumDailyReport
    {
        CURRENT_DAY,
        CURRENT_STORE_BALANCE,
        TOTAL_CUSTOMER,
        VEGETABLES_SOLD,
        FISH_SOLD,
        INCOME,
        SEED_PURCHASE,
        GROWBED_PURCHASE,
        TOTAL_PROFIT,
        RACK_PURCHASE,
        NUTRIENT_PURCHASE,
        HIRE_EMPLOYEE,
        RACK_SELL,
        GROWBED_SELL,
        BOX_SELL,
        BOX_PURCHASE,
        COMMODITY_SOLD,
    }
}
