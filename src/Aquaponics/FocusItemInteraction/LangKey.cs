/*
 * Internal English prompt templates for focus hints. Tokens in braces, such as {BUTTON},
 * {COMMODITY} or {OBJECT}, mark where a value must be filled in.
 */
namespace Aquaponics.FocusItemInteraction
{
    internal static class LangKey
    {
        /// <summary>
        /// If {ACTION} took PRESS_BUTTON and {COMMAND} took TO_FILL_THE_SHELF, the text would read
        /// "Press {BUTTON} to fill the shelf", which still holds a token to fill.
        /// </summary>
        public const string ACTION_TO_COMMAND = "{ACTION} {COMMAND}";
    
        public const string PRESS_BUTTON = "Press {BUTTON}";
        public const string HOLD_BUTTON = "Hold {BUTTON}";
        public const string CLICK_MOUSE = "Click {MOUSE}";
        public const string HOLD_MOUSE = "Hold {MOUSE}";
        public const string OR = "or";
        
        public const string TO_FILL_THE_SHELF = "to fill the shelf";
        public const string TO_DEPLOY_COMMODITY = "to deploy commodity";
        public const string TO_DEPLOY_NUTRIENT = "to deploy nutrient";
        public const string TO_EDIT_THE_PRICE = "to edit the price";
        public const string TO_CLOSE_THE_DOOR = "to close {DOOR_NAME}";
        public const string TO_OPEN_THE_DOOR = "to open {DOOR_NAME}";
        public const string TO_TAKE_BOX = "to take the box";
        public const string TO_TAKE_ITEM = "to take the {ITEM}";
        public const string ITEM = "item";
        
        public const string TO_GET_NEW_HARVEST_BOX = "to get new harvest box";
        /// <summary>
        /// {ENTER} sits with no spaces around it, so whatever replaces it must supply its own
        /// separation between "box" and "of".
        /// </summary>
        public const string TO_TAKE_BOX_OF_COMMODITY = "to take the box{ENTER}of {COMMODITY}";
        
        public const string TO_ENTER_CASHIER = "to enter cashier mode";
        
        public const string TO_REMOVE_COMMODITY = "to remove {COMMODITY}";
        
        /// <summary>
        /// Same texts as FarmStore's SPECIAL_COMMODITY and REGULAR_COMMODITY, but these are
        /// separate constants.
        /// </summary>
        public const string SPECIAL_QUALITY = "Special Quality";
        public const string REGULAR_QUALITY = "Regular Quality";
        /// <summary>
        /// Holds three tokens: {ENTER}, {COMMODITY} and {QUALITY}.
        /// </summary>
        public const string TO_HARVEST_COMMODITY = "to collect{ENTER}{COMMODITY} ({QUALITY})";
        
        
        public const string TO_MOVE_GROWBED = "to move growbed";
        public const string TO_DEPLOY_GROWBED = "to deploy growbed";
        /// <summary>
        /// This is fixed text, while OBJECT_TOO_FAR_OR_COLLIDE gives the same message with an
        /// {OBJECT} token.
        /// </summary>
        public const string GROWBED_TOO_FAR_OR_COLLIDE = "The growbed is too far away or collides with other objects.";
        
        public const string TO_DEPLOY_OBJECT = "to deploy {OBJECT}";
        public const string OBJECT_TOO_FAR_OR_COLLIDE = "The {OBJECT} is too far away or collides with other objects.";
        public const string OBJECT = "object";

        public const string JUVENILE_FISH = "Juvenile {FISH}";

        public const string PLANT_SEED = "{PLANT} Seed";
        
        public const string TO_MOVE_RACK = "to move shelf";
        public const string TO_SELL_RACK = "to sell shelf";
        /// <summary>
        /// These two texts split the distance and collision cases that OBJECT_TOO_FAR_OR_COLLIDE
        /// covers together.
        /// </summary>
        public const string OBJECT_TOO_FAR = "The {OBJECT} is too far away.";
        public const string OBJECT_COLLIDE = "The {OBJECT} collides with other object.";
        public const string TO_SELL_GROWBED = "to sell growbed";
        public const string TO_COLLECT_BOXES = "to collect boxes";
        public const string TO_COLLECT_BOXES_OF_COMMODITY = "to collect boxes{ENTER}of {COMMODITY}";
        public const string TO_SELL_BOX = "to sell box";
        public const string TO_CANCEL = "to cancel";
    }
}
