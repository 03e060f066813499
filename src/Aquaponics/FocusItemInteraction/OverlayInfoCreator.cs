/*
 * Builds the localized hint and info strings shown when the player focuses on interactable
 * objects. Each public method translates a command phrase and a "{ACTION} {COMMAND}" template,
 * then fills the placeholders with string replacement, using one of the private action builders
 * for the key or mouse part. Some hints add a smaller sell or cancel line through StringUtil.
 * Placeholders are replaced after translation, so every translated template has to keep its braces
 * tokens unchanged or the substitution silently does nothing.
 */
using System;
using Aquaponics.Box.Data;
using RENNOVIA.utils;
using Nutrient;
using Quantum.Seed.Modules.Language;
using UnityEngine;

namespace Aquaponics.FocusItemInteraction {
    public static class OverlayInfoCreator {
        /// <summary>
        /// Key labels are fixed strings shown in bold; they are not read from the input bindings.
        /// </summary>
        private const string DEFAULT_INTERACT_KEY = "F";
        private const string DEFAULT_SELL_KEY     = "T";

        #region DEFAULT ACTION

        /// <summary>
        /// Cosmetic - Default action to write action hints
        /// </summary>
        private static string getDefaultClickAction() {
            // The key name is inserted into the translated template, so a translation of "Press
            // {BUTTON}" must still contain "{BUTTON}".
            string button = LangExtension.translate("Press {BUTTON}").Replace("{BUTTON}", StringUtil.getBoldText(DEFAULT_INTERACT_KEY));
            string mouse  = LangExtension.translate("Click {MOUSE}").Replace("{MOUSE}", " <sprite name=\"aqs_leftClickWhiteBig\"> ");
            string or     = LangExtension.translate("or");
            // Result has the shape "<press key> <or> <click mouse>", with the mouse part shown as
            // an inline sprite tag padded with spaces.
            return button + " " + or + " " + mouse;
        }

        private static string getDefaultHoldAction() {
            string button = LangExtension.translate("Hold {BUTTON}").Replace("{BUTTON}", StringUtil.getBoldText(DEFAULT_INTERACT_KEY));
            string mouse  = LangExtension.translate("Hold {MOUSE}").Replace("{MOUSE}", " <sprite name=\"aqs_leftClickWhiteBig\"> ");
            string or     = LangExtension.translate("or");
            return button + " " + or + " " + mouse;
        }

        private static string getRightClickAction() {
            // Uses the right-click sprite, and only the mouse form, with no keyboard alternative.
            string info = LangExtension.translate("Click {MOUSE}").Replace("{MOUSE}", " <sprite name=\"aqs_rightClickWhiteBig\"> ");
            return info;
        }

        /// <summary>
        /// Only the sell key is shown; selling has no mouse alternative.
        /// </summary>
        private static string getDefaultSellAction() {
            string button = LangExtension.translate("Press {BUTTON}").Replace("{BUTTON}", StringUtil.getBoldText(DEFAULT_SELL_KEY));
            return button;
        }

        #endregion

        #region MOUSE ACTION

        /// <summary>
        /// Cosmetic - Mouse action to write action hints
        /// </summary>
        private static string getMouseHoldAction() {
            // Mouse-only variants for actions, such as moving or deploying placed objects, where
            // the interact key is not offered.
            string mouse = LangExtension.translate("Hold {MOUSE}").Replace("{MOUSE}", " <sprite name=\"aqs_leftClickWhiteBig\"> ");
            return mouse;
        }

        private static string getMouseClickAction() {
            string mouse = LangExtension.translate("Click {MOUSE}").Replace("{MOUSE}", " <sprite name=\"aqs_leftClickWhiteBig\"> ");
            return mouse;
        }

        #endregion

        /// <summary>
        /// Get string for blank shelf in seeder room.
        /// </summary>
        public static string getClickToFillShelf() {
            string command = LangExtension.translate("to fill the shelf");
            // Template pattern shared by most hints: the command is translated first, then the
            // action and the command are put into the translated "{ACTION} {COMMAND}" template.
            string info    = LangExtension.translate("{ACTION} {COMMAND}").Replace("{ACTION}", getDefaultClickAction()).Replace("{COMMAND}", command);
            return info;
        }

        /// <summary>
        /// Get string for deploy nutrients/commodity in seeder room.
        /// </summary>
        public static string getClickToDeployCommodity() {
            NutrientObject _;
            // The wording depends on a live query to the growbed mediator singleton: nutrient if
            // the player is carrying a nutrient item, commodity otherwise; the out value is
            // discarded.
            string command = PlayerGrowbed.PlayerGrowbedMediator.getInstance().isPlayerCarryingItem(out _)
                ? LangExtension.translate("to deploy nutrient")
                : LangExtension.translate("to deploy commodity");

            string info = LangExtension.translate("{ACTION} {COMMAND}").Replace("{ACTION}", getDefaultClickAction()).Replace("{COMMAND}", command);
            return info;
        }

        /// <summary>
        /// Get string for price board to edit.
        /// </summary>
        public static string getClickToEditPrice() {
            string command = LangExtension.translate("to edit the price");
            string info    = LangExtension.translate("{ACTION} {COMMAND}").Replace("{ACTION}", getDefaultClickAction()).Replace("{COMMAND}", command);
            return info;
        }

        /// <summary>
        /// Get string for text to close door
        /// </summary>
        public static string getClickToCloseTheDoor(string _doorName) {
            // The door name is put in as given and is not translated.
            string command = LangExtension.translate("to close {DOOR_NAME}").Replace("{DOOR_NAME}", _doorName);
            string info    = LangExtension.translate("{ACTION} {COMMAND}").Replace("{ACTION}", getDefaultClickAction()).Replace("{COMMAND}", command);
            return info;
        }

        /// <summary>
        /// Get string for text to open door
        /// </summary>
        public static string getClickToOpenTheDoor(string _doorName) {
            string command = LangExtension.translate("to open {DOOR_NAME}").Replace("{DOOR_NAME}", _doorName);
            string info    = LangExtension.translate("{ACTION} {COMMAND}").Replace("{ACTION}", getDefaultClickAction()).Replace("{COMMAND}", command);
            return info;
        }

        #region BOX

        /// <summary>
        /// Get string to to take the box.
        /// </summary>
        public static string getClickToTakeBox(BoxTransient _boxTransient) {
            string command = LangExtension.translate("to take the box");

            // A null box, or a box whose commodity name comes back empty, keeps the generic "take
            // the box" command.
            if (_boxTransient != null) {
                string commodityName = getBoxCommodityName(_boxTransient);

                if (commodityName != "") {
                    // The {ENTER} token is left unreplaced here and passes through in the returned
                    // text.
                    command = LangExtension.translate("to take the box{ENTER}of {COMMODITY}").Replace("{COMMODITY}", commodityName);
                }
            }

            string info = LangExtension.translate("{ACTION} {COMMAND}").Replace("{ACTION}", getDefaultClickAction()).Replace("{COMMAND}", command);

            // Only container boxes get the extra sell line, separated by a blank line and drawn at
            // size 12.
            if (_boxTransient != null && _boxTransient.getBoxType() == EBoxType.Container) {
                info += "\n\n";

                string commandSell = LangExtension.translate("to sell box");

                string infoSell = StringUtil.getCustomTextSize(LangExtension.translate("{ACTION} {COMMAND}").Replace("{ACTION}", getDefaultSellAction()).Replace("{COMMAND}", commandSell), 12);

                info += infoSell;
            }

            return info;
        }

        /// <summary>
        /// Get string for that item, The default is item.
        /// </summary>
        public static string getClickToTakeItem(string _itemName = "item") {
            // Unlike door names, the item name is itself passed through translation; the default
            // "item" is translated too.
            string command = LangExtension.translate("to take the {ITEM}").Replace("{ITEM}", LangExtension.translate(_itemName));
            string info    = LangExtension.translate("{ACTION} {COMMAND}").Replace("{ACTION}", getDefaultClickAction()).Replace("{COMMAND}", command);
            return info;
        }

        /// <summary>
        /// Get string for box commodity name.
        /// </summary>
        private static string getBoxCommodityName(BoxTransient _boxTransient) {
            // A commodity id of -1 means the box holds nothing, and an empty string is returned so
            // callers fall back to the generic text.
            int commodityId = _boxTransient.getCommodityId();
            if (commodityId != -1) {
                string commodityName = LangExtension.translate(Commodity.CommodityManager.getInstance().getCommodityName(commodityId));

                // Special-quality contents get a star sprite appended after the translated name.
                if (_boxTransient.isCarryingSpecial()) {
                    commodityName += " <sprite name=\"aqs_star\">";
                }

                bool               isSeed         = _boxTransient.getBoxType() == EBoxType.Seed;
                Commodity.ECommodityType commodityType = _boxTransient.getCommodityType();

                // Seed boxes are named by what they grow: a fish commodity becomes "Juvenile
                // <name>", and anything else becomes "<name> Seed".
                if (isSeed) {
                    if (commodityType == Commodity.ECommodityType.Fish) {
                        return LangExtension.translate("Juvenile {FISH}").Replace("{FISH}", commodityName);
                    }

                    return LangExtension.translate("{PLANT} Seed").Replace("{PLANT}", commodityName);
                }

                return commodityName;
            }

            return "";
        }

        #endregion

        /// <summary>
        /// Get string for text to get a new harvest box
        /// </summary>
        public static string getClickToGetNewHarvestBox() {
            string command = LangExtension.translate("to get new harvest box");
            string info    = LangExtension.translate("{ACTION} {COMMAND}").Replace("{ACTION}", getDefaultClickAction()).Replace("{COMMAND}", command);
            return info;
        }

        /// <summary>
        /// Get string for text to enter cashier mode
        /// </summary>
        public static string getClickToEnterCashier() {
            string command = LangExtension.translate("to enter cashier mode");
            string info    = LangExtension.translate("{ACTION} {COMMAND}").Replace("{ACTION}", getDefaultClickAction()).Replace("{COMMAND}", command);
            return info;
        }

        /// <summary>
        /// Get string for text to get remove commodity
        /// </summary>
        public static string getHoldToRemoveCommodity(string _commodityName) {
            string command = LangExtension.translate("to remove {COMMODITY}").Replace("{COMMODITY}", LangExtension.translate(_commodityName));
            string info    = LangExtension.translate("{ACTION} {COMMAND}").Replace("{ACTION}", getDefaultHoldAction()).Replace("{COMMAND}", command);
            return info;
        }

        /// <summary>
        /// Get string to collect commodity with its quality
        /// </summary>
        public static string getClickCommodityToHarvest(string _commodityName, bool _isSpecial) {
            // Special quality is shown in bold, regular quality is plain, and the quality wording
            // is translated in both cases.
            string quality = _isSpecial ? StringUtil.getBoldText(LangExtension.translate("Special Quality")) : LangExtension.translate("Regular Quality");
            string command = LangExtension.translate("to collect{ENTER}{COMMODITY} ({QUALITY})")
                .Replace("{COMMODITY}", LangExtension.translate(_commodityName))
                .Replace("{QUALITY}", quality);

            string info = LangExtension.translate("{ACTION} {COMMAND}").Replace("{ACTION}", getDefaultClickAction()).Replace("{COMMAND}", command);
            return info;
        }

        /// <summary>
        /// Get string to move growbed
        /// </summary>
        public static string getHoldToMoveGrowbed() {
            string command = LangExtension.translate("to move growbed");
            string info    = LangExtension.translate("{ACTION} {COMMAND}").Replace("{ACTION}", getMouseHoldAction()).Replace("{COMMAND}", command);
            // The move hint and the smaller sell hint are separated by a blank line.
            info += "\n\n";

            string commandSell = LangExtension.translate("to sell growbed");
            string sell        = StringUtil.getCustomTextSize(LangExtension.translate("{ACTION} {COMMAND}").Replace("{ACTION}", getDefaultSellAction()).Replace("{COMMAND}", commandSell), 12);

            return info + sell;
        }

        /// <summary>
        /// Get string to deploy new growbed
        /// </summary>
        public static string getClickToDeployGrowbed() {
            string command = LangExtension.translate("to deploy growbed");
            string info    = LangExtension.translate("{ACTION} {COMMAND}").Replace("{ACTION}", getMouseClickAction()).Replace("{COMMAND}", command);
            return info;
        }

        /// <summary>
        /// Get information for growbed too far or collide
        /// </summary>
        public static string getInfoGrowbedTooFarOrCollide() {
            string info = LangExtension.translate("The growbed is too far away or collides with other objects.");
            return info;
        }

        /// <summary>
        /// Get information for object too far or collide
        /// </summary>
        public static string getInfoObjectTooFarOrCollide(string _objectName = null) {
            // A null name falls back to the translated word "object"; a given name is translated
            // before it is inserted.
            _objectName = _objectName != null ? LangExtension.translate(_objectName) : LangExtension.translate("object");

            string info = LangExtension.translate("The {OBJECT} is too far away or collides with other objects.").Replace("{OBJECT}", _objectName);
            return info;
        }

        /// <summary>
        /// Get string to deploy object
        /// </summary>
        public static string getClickToDeployObject(string _objectName = null) {
            _objectName = _objectName != null ? LangExtension.translate(_objectName) : LangExtension.translate("object");

            // Uses the mouse-only click action, so no key is mentioned in the deploy hint.
            string command = LangExtension.translate("to deploy {OBJECT}").Replace("{OBJECT}", _objectName);
            string info    = LangExtension.translate("{ACTION} {COMMAND}").Replace("{ACTION}", getMouseClickAction()).Replace("{COMMAND}", command);
            return info;
        }

        /// <summary>
        /// Get string to move rack
        /// </summary>
        public static string getHoldToMoveRack() {
            // The text says shelf even though the method refers to a rack.
            string command = LangExtension.translate("to move shelf");
            string info    = LangExtension.translate("{ACTION} {COMMAND}").Replace("{ACTION}", getMouseHoldAction()).Replace("{COMMAND}", command);
            info += "\n\n";

            string commandSell = LangExtension.translate("to sell shelf");
            string sell        = StringUtil.getCustomTextSize(LangExtension.translate("{ACTION} {COMMAND}").Replace("{ACTION}", getDefaultSellAction()).Replace("{COMMAND}", commandSell), 12);

            return info + sell;
        }

        /// <summary>
        /// Get information for object too far
        /// </summary>
        public static string getInfoObjectTooFar(string _objectName = null) {
            _objectName = _objectName != null ? LangExtension.translate(_objectName) : LangExtension.translate("object");

            string info = LangExtension.translate("The {OBJECT} is too far away.").Replace("{OBJECT}", _objectName);
            return info;
        }

        /// <summary>
        /// Get information for object collide
        /// </summary>
        public static string getInfoObjectCollide(string _objectName = null) {
            _objectName = _objectName != null ? LangExtension.translate(_objectName) : LangExtension.translate("object");

            string info = LangExtension.translate("The {OBJECT} collides with other object.").Replace("{OBJECT}", _objectName);
            return info;
        }

        /// <summary>
        /// Get string to to collect the boxes.
        /// </summary>
        public static string getHoldToCollectBoxes(BoxTransient _boxTransient) {
            string command = LangExtension.translate("to collect boxes");

            // Same commodity lookup as getClickToTakeBox, but with the hold action and no sell
            // line.
            if (_boxTransient != null) {
                string commodityName = getBoxCommodityName(_boxTransient);

                if (commodityName != "") {
                    command = LangExtension.translate("to collect boxes{ENTER}of {COMMODITY}").Replace("{COMMODITY}", commodityName);
                }
            }

            string info = LangExtension.translate("{ACTION} {COMMAND}").Replace("{ACTION}", getDefaultHoldAction()).Replace("{COMMAND}", command);
            return info;
        }

        /// <summary>
        /// Get string right click to cancel
        /// </summary>
        public static string getRightClickToCancel() {
            string command = LangExtension.translate("to cancel");
            string hint    = LangExtension.translate("{ACTION} {COMMAND}").Replace("{ACTION}", getRightClickAction()).Replace("{COMMAND}", command);
            // The whole cancel hint is drawn at text size 12, like the secondary sell lines.
            return StringUtil.getCustomTextSize(hint, 12);
        }
    }
}
