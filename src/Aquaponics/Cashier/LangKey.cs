/*
 * Holds the cashier UI text as string constants. Each value is the English text itself.
 */
namespace Aquaponics.Cashier
{
    public class LangKey
    {
        public const string TOTAL = "Total";
        public const string RECEIVED = "Received";
        public const string CHANGE_TO_GIVE = "Change to give";
        public const string WRONG_AMOUNT = "Wrong Amount";
        public const string GIVEN_MONEY_INSUFFICIENT = "The given money is insufficient. Please confirm if you'd like to return all the money to the cashier or not.";
        public const string GIVEN_MONEY_EXCEEDS = "The given money exceeds the correct amount. All the money will be returned to the cashier.";
        /// <summary>
        /// Same text as the literal passed to LangExtension.translate in
        /// CashierObject.enterCashierMode.
        /// </summary>
        public const string CASHIER_IS_BEING_USED_BY_ANOTHER_PLAYER = "Cashier is being used by another player";
        public const string ITEM = "Item";
        public const string QUANTITY = "Quantity";
        public const string PRICE = "Price";
        public const string SUMMARY  = "Summary";
        public const string CASHIER_SYSTEM  = "Cashier System";
        /// <summary>
        /// {LEVEL} is a placeholder kept in the string, to be replaced by whatever formats it.
        /// </summary>
        public const string CHAPTER_LEVEL = "CHAPTER {LEVEL}";
        public const string STORE_BALANCE = "Store Balance";
        public const string SUBMIT = "Submit";
        public const string OK  = "OK";


    }
}
