/*
 * Holds the panels' source texts as string constants, grouped by the panel that uses them. Callers
 * pass a constant to translate() and then replace brace placeholders such as {NUMBER}, {PRICE},
 * {NAME} or {NUM} themselves. Some entries contain rich-text tags that a text component renders,
 * so the tags and placeholders must survive translation unchanged.
 */
using System;
using UnityEngine;

namespace Aquaponics.Tablet
{
    public class LangKey
    {
        public const string CLAIM_BUTTON = "CLAIM";

        #region MyStoryPanel

            /// <summary>
            /// The {NUMBER} placeholder must be replaced by the caller after translation.
            /// </summary>
            public const string CHAPTER_TITLE = "Ch. {NUMBER}";
            /// <summary>
            /// The size and color tags wrap only {CURRENT_GOAL}, so only the current count is
            /// styled; the slash and {TARGET_GOAL} keep the default style.
            /// </summary>
            public const string PLOT_GOAL_COUNTER = "<size=12><color=#81D3E8>{CURRENT_GOAL}</color></size>/{TARGET_GOAL}";

        #endregion MyStoryPanel


        #region ChapterSelectionArea

            public const string TITLE_LOCKED = "LOCKED";
            public const string UNLOCKED_IN_CHAPTER_INFO = "(Chapter {NUMBER})";
            public const string BUY_TEXT_BUTTON = "BUY {PRICE}";
            /// <summary>
            /// The rich-text tags apply only to the per-pieces part; {PRICE} keeps the default
            /// style.
            /// </summary>
            public const string PRICE_BOX_INFO = "{PRICE} <color=#81D3E8><size=12>/{PCS_NUMBER} pcs</size></color>";

            /// <summary>
            /// Used by InfoFullVersionPlot, which sets this text once on awake.
            /// </summary>
            public const string INFO_BUY_OR_WISHLIST =
                "This chapter will be available in the full version.{ENTER}Visit the Steam Store page to buy or add it to your wishlist.";

            public const string MENU_ACCESSIBLE_SINCE_CHAPTER_2 = "This menu is accessible since Chapter 2";
            public const string MENU_AVAILABLE_IN_FULL_VERSION = "This menu is accessible after Demo Version";

            public const string BUY_SEED_FAILED = "Buy Seed Failed";
            public const string BUY_GROWBED_FAILED = "Buy Growbed Failed";
            public const string HIRE_EMPLOYEE_FAILED = "Hire Employee Failed";

            /// <summary>
            /// EmployeeManagePanel passes this same text as a literal in its not-enough-balance
            /// message, so editing the constant does not change that dialog.
            /// </summary>
            public const string YOUR_BALANCE_IS_NOT_ENOUGH = "Your balance is not enough.";
            public const string OK = "OK";

            /// <summary>
            /// Holds two placeholders on separate lines, split by {ENTER}.
            /// </summary>
            public const string CAPACITY_GROWBED_INFORMATION = "- Plant Capacity: {NUMBER_PLANT}{ENTER}- Fish Capacity: {NUMBER_FISH}";
            
        #endregion ChapterSelectionArea


        #region FeedbackPanel

            /// <summary>
            /// Used as the dialog title for both the success and the failure message.
            /// </summary>
            public const string FEEDBACK = "Feedback";

            public const string FEEDBACK_SUBMIT_SUCCESS = "Your feedback has been sent. Thank you!";
            public const string FEEDBACK_SUBMIT_FAILED = "An error occurred while sending feedback to the server.{ENTER}Please try sending again shortly.";

            /// <summary>
            /// FeedbackPanel sets this through SetText on start and on every refresh, so a
            /// translation change appears on the next refresh.
            /// </summary>
            public const string FEEDBACK_DESCRIPTION =
                "Hello, Hydroponics Enthusiasts!{ENTER}{ENTER}Your feedback is crucial in shaping the Hydroponics Farm & Store Simulator experience. We invite you to share your thoughts, ideas, and suggestions to help us make the game even better. Thank you for being an essential part of our community. Happy farming!";

            public const string FEEDBACK_YOUR_STEAM_NAME = "Your Steam Name";
            public const string FEEDBACK_YOUR_EMAIL = "Your Email";
            public const string FEEDBACK_YOUR_FEEDBACK = "Write your feedback...";
            public const string FEEDBACK_SUBMIT = "Submit";

        #endregion FeedbackPanel


        #region SingleEmployeeItem

            public const string HIRED_BANNER = "Hired";
            /// <summary>
            /// Carries both {PRICE} and {DAY}, and both must be replaced.
            /// </summary>
            public const string HIRE_TEXT_BUTTON = "Hire For {PRICE} / {DAY} Day(s)";
            /// <summary>
            /// The {ENTER} placeholder splits the banner across two lines before the day count.
            /// </summary>
            public const string CONTRACT_DAYS_BANNER = "Contract Ends in{ENTER}{NUMBER} Day(s)";
            public const string STAT_FARMING = "Farming Skill";
            public const string STAT_STOCKING = "Shelf Stocking";
            public const string STAT_CASHIER = "Cashier Skill";
            public const string STAT_BUILDER = "Builder Skill";
            public const string STAT_ACTIVE_ROLE = "Active Role";
            public const string STAT_HARD_WORK = "Hard Work";
            public const string STAT_PLANTING = "Planting";
            public const string STAT_MAINTENANCE = "Maintenance";
            public const string STAT_HARVEST = "Harvest";
            public const string EMPLOYEE_TIER_ROOKIE = "Rookie";
            public const string EMPLOYEE_TIER_INTERMEDIATE = "Intermediate";
            public const string EMPLOYEE_TIER_ADVANCED = "Advanced";

        #endregion SingleEmployeeItem


        #region Hire Employee

            /// <summary>
            /// EmployeeManagePanel builds its fire dialog from identical literal strings instead of
            /// these constants, so both places must be edited together to stay the same.
            /// </summary>
            public const string FIRE_EMPLOYEE = "Fire Employee";

            /// <summary>
            /// {NAME} appears twice; the fire dialog replaces every occurrence.
            /// </summary>
            public const string CONFIRMATION_FIRE_EMPLOYEE =
                "Are you sure you want to fire {NAME}?{ENTER}The firing will wait until {NAME} completes their current task.";

            public const string YES = "Yes";
            public const string NO = "No";
            public const string FIRING_IN_PROGRESS = "Firing in progress...";

        #endregion Hire Employee


        #region Tablet Tab

            public const string MY_STORY_TAB = "My Story";
            public const string SEED_TAB = "Seed";
            public const string FISH_TAB = "Fish";
            public const string NUTRIENT_TAB = "Nutrient";
            public const string GROWBED_TAB = "Growbed";
            public const string SHELF_TAB = "Shelf";
            public const string EQUIPMENT_TAB = "Equipment";
            public const string EMPLOYEE_TAB = "Employee";
            public const string CASHFLOW_TAB = "Cashflow";
            public const string FEEDBACK_TAB = "Feedback";

        #endregion Tablet Tab

        public const string JUVENILE_FISH = "Juvenile Fish";
        public const string GERMINATING_SEED = "Germinating Seed";
        public const string PRICE_PER_BOX = "Price per box";


        #region Stat Prioritize Employee
        public const string UPDATE_PRIORITY = "Update Priority";
        public const string TOP_PRIORITY = "Top Priority";
        /// <summary>
        /// The {NUM} placeholder is expected to be replaced with the priority's position.
        /// </summary>
        public const string PRIORITY_NUM = "Priority {NUM}";
        public const string NEW = "New";
        #endregion
    }
}
