/*
 * Holds fixed English message texts as constants. Brace tokens such as {ITEM}, {AMOUNT}, {NAME}
 * and {ENTER} stay literal here; replacing them is left to the caller.
 */
namespace Nutrient
{
    public class LangKey
    {
        public const string OK = "OK";
        public const string BUY_ITEM_FAILED = "Buy Item Failed";
        public const string BUY_SUCCESS = "Buy Item Success";
        public const string ITEM_IS_BEING_CARRIED_WITH_OTHER_PLAYER = "{ITEM} is being carried by another player.";
        public const string CARRYING_ANOTHER_ITEM = "You are carrying an item of a different type. Please put down the item first.";
        
        
        /// <summary>
        /// The concatenation is folded at compile time, so {ENTER} sits directly between the two
        /// sentences with no spaces around it.
        /// </summary>
        public const string INFORMATION_NUTRIENT_ARRIVED = "{AMOUNT} pieces of {NAME} have been delivered." +
                                                           "{ENTER}" +
                                                           "Nutrient are ready for pickup at the Delivery Package Area in the greenhouse.";
        public const string INFORMATION_NUTRIENT_BUY_FAILED = "Delivery Package Area is full." +
                                                              "{ENTER}" +
                                                              "Please move the unprocess nutrient first.";
        
    }
}
