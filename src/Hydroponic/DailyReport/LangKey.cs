/*
 * English labels for the daily statistics screen: headers, store and greenhouse cost titles, and
 * captions for each row; internal to this assembly.
 */
namespace Hydroponic.DailyReport
{
    internal static class LangKey
    {
        public const string HEADER_DAILY_STATISTICS = "Daily Statistics";
        /// <summary>
        /// {NUMBER} is a token for the day number.
        /// </summary>
        public const string HEADER_DAY_NUMBER = "Day {NUMBER}";
        public const string HEADER_STORE = "Store";
        /// <summary>
        /// Same text as INCOME below but a separate constant, so header and row caption can change
        /// apart.
        /// </summary>
        public const string HEADER_INCOME = "Income";
        /// <summary>
        /// Wraps {NUMBER} in rich-text color tags, so the balance shows colored only where the text
        /// component parses rich text; elsewhere the tags show literally.
        /// </summary>
        public const string HEADER_CURRENT_STORE_BALANCE = "Current Store Balance   <color=#CFA612>{NUMBER}</color>";
        public const string START_NEXT_DAY = "Start Next Day";
        public const string TOTAL_CUSTOMERS = "Total Customers";
        public const string VEGETABLES_SOLD = "Vegetables Sold";
        public const string FISH_SOLD = "Fish Sold";
        public const string INCOME = "Income";
        /// <summary>
        /// Section title; the seed, growbed and nutrient purchase captions follow it.
        /// </summary>
        public const string GREENHOUSE_COSTS_TITLE = "Greenhouse Costs";
        public const string SEED_PURCHASE = "Seed Purchase";
        public const string GROWBED_PURCHASE = "Growbed Purchase";
        public const string NUTRIENT_PURCHASE = "Nutrient Purchase";
        public const string TOTAL_PROFIT = "Total Profit";
        /// <summary>
        /// Section title; the hire, rack and box captions follow it.
        /// </summary>
        public const string STORE_COSTS_TITLE = "Store Costs";
        public const string HIRE_EMPLOYEE = "Hire Employee";
        public const string RACK_PURCHASE = "Rack Purchase";
        public const string BOX_PURCHASE = "Box Purchase";
        public const string GROWBED_SOLD = "Growbed Sold";
        public const string RACK_SOLD = "Rack Sold";
        public const string BOX_SOLD = "Box Sold";
    }
}
