/*
 * Internal English text constants for store, greenhouse, box and employee prompts; being const,
 * each value is inlined wherever it is used.
 */
namespace Aquaponics.FarmStore
{
    internal static class LangKey
    {
        /// <summary>
        /// These two texts equal REGULAR_QUALITY and SPECIAL_QUALITY in the FocusItemInteraction
        /// LangKey, yet they are separate constants.
        /// </summary>
        public const string REGULAR_COMMODITY = "Regular Quality";
        public const string SPECIAL_COMMODITY = "Special Quality";

        public const string OPEN_STORE = "Open Store";
        public const string CONTINUE_NEXT_DAY = "Continue Next Day";
        
        public const string DO_YOU_WANT_TO_OPEN_THE_STORE = "Do you want to open the store?";
        public const string DO_YOU_WANT_TO_CONTINUE_NEXT_DAY = "Do you want to continue to the next day?";
        public const string CAN_NOT_CLOSE_STORE_YET = "Please wait until all customer go home.";
        public const string OPEN_GREENHOUSE = "Open Greenhouse";
        /// <summary>
        /// Contains a {COST} token, so the final text needs a value put in its place.
        /// </summary>
        public const string DO_YOU_WANT_TO_OPEN_GREENHOUSE_FOR_COST = "Do you want to open the greenhouse for {COST}?";
        public const string YOUR_BALANCE_IS_NOT_ENOUGH = "Your balance is not enough.";
        public const string GREENHOUSE_OPENED = "Greenhouse opened.";
        public const string OK = "OK";
        
        /// <summary>
        /// STORE_DOOR and STORE_SIGN hold the same text, so changing one leaves the other
        /// unchanged.
        /// </summary>
        public const string STORE_DOOR = "the Store";
        public const string GREENHOUSE_DOOR = "the Greenhouse";
        public const string STORE_SIGN = "the Store";
        
        public const string YOU_CAN_CONTINUE_TO_NEXT_DAY = "You can continue to the next day by clicking the store door.";
        
        public const string NUTRIENT_EMPTY = "Empty Nutrient";
        public const string COLLECTING_BOXES = "Collecting boxes...";
        public const string DROP_YOUR_CURRENT_ITEM_FIRST = "Drop the item you are carrying first.";
        
        public const string EMPLOYEE_CONTRACT_EXPIRED = "Employee Contract Expired";
        public const string YOUR_EMPLOYEE_CONTRACT_EXPIRED_RENEW_IT = "Your employee's contract has expired. Please renew it via tablet.";
    }
}
