/*
 * English message strings for growbed purchase, delivery, harvest, deploy and sale prompts;
 * internal, so only this assembly can refer to them.
 */
namespace Aquaponics.PlayerGrowbed
{
    internal static class LangKey
    {
        public const string BUY_ITEM_FAILED = "Buy Item Failed";
        public const string PLEASE_COMPLETE_YOUR_UNFINISHED_GROWBED_FIRST = "Please complete your unfinished growbed first";
        /// <summary>
        /// {ENTER} is a token inside the text, not a real line break; it stays literal unless
        /// something replaces it before display.
        /// </summary>
        public const string INFORMATION_COMMODITY_BUY_FAILED = "Delivery Package Area is full.{ENTER}Please move the unprocess box first.";
        public const string OK = "OK";
        /// <summary>
        /// Spells out the box rule that one box holds a single commodity type and a single quality.
        /// </summary>
        public const string CANNOT_MIX_COMMODITY = "Cannot mix commodity type or quality to one box!";
        public const string BOX_IS_FULL = "Your harvest box is full";
        public const string SPOT_ALREADY_OCCUPIED = "This spot is already occupied. Please put the commodity on an empty spot";
        public const string FISH_TANK_IS_FULL = "Your fish tank is full";
        public const string CANT_DEPLOY_PLEASE_PUT_ON_CORRECT_SPOT = "Incorrect deploy spot. Please put plants on the pot or fish on the tank.";
        public const string BUY_SUCCESS = "Buy Item Success";
        /// <summary>
        /// Carries a {NAME} token for the growbed name alongside {ENTER}.
        /// </summary>
        public const string INFORMATION_GROWBED_ARRIVED = "{NAME} Growbed has been delivered.{ENTER}Please check the Assembly Area in the greenhouse to begin setup.";
        /// <summary>
        /// Uses {NAME}, {AMOUNT} and {ENTER}; all three need values for the message to read
        /// correctly.
        /// </summary>
        public const string INFORMATION_SEED_ARRIVED = "{NAME} seedlings have been delivered. A total of {AMOUNT} items have been purchased.{ENTER}Seed Box are ready for pickup at the Delivery Package Area in the greenhouse.";
        /// <summary>
        /// Same token set as the seed message, worded for fry and the Fry Box.
        /// </summary>
        public const string INFORMATION_JUVENILE_ARRIVED = "{NAME} fry have been delivered. A total of {AMOUNT} items have been purchased.{ENTER}Fry Box are ready for pickup at the Delivery Package Area in the greenhouse.";
        /// <summary>
        /// {NAME} stands for the commodity that cannot be harvested yet.
        /// </summary>
        public const string COMMODITY_NOT_READY_TO_HARVEST = "{NAME} is not ready to harvest yet";
        /// <summary>
        /// Progress-style label ending in an ellipsis, like the infected-plant removal text below.
        /// </summary>
        public const string MOVING_GROWBED = "Moving growbed...";
        public const string REMOVING_INFECTED_PLANT = "Removing infected plant...";
        public const string MOVE_YOUR_GROWBED_FROM_ASSEMBLY_AREA = "Please move your new growbed from the Assembly area.";
        public const string NUTRIENT_CAN_DEPLOY_IN_WATER = "The nutrients can only be placed in water.";
        public const string NUTRIENT_EMPTY = "The nutrients you are holding are empty.";
        public const string SELL_GROWBED = "Sell Growbed";
        public const string GROWBED_MUST_EMPTY_TO_SELL = "Harvest all plants and fish from the growbed before selling it.";
        /// <summary>
        /// Confirmation text with {NAME} for the growbed and {PRICE} for the sale amount.
        /// </summary>
        public const string ARE_YOU_SURE_YOU_WANT_TO_SELL_GROWBED = "Are you sure you want to sell {NAME} for {PRICE}?";
    }
}
