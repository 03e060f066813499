/// <summary>
/// Names of analytics events, and the comment on each one says when it is sent.
/// </summary>
public enum EEventTracker
{
    /// <summary>
    /// From Menus to In-Game OR Continue Game
    /// </summary>
    ENTER_GAMEPLAY,
    /// <summary>
    /// From First Person to in Menu Tablet [Beacon For Customize Menu Tablet]
    /// </summary>
    OPEN_TABLET,
    /// <summary>
    /// Press [Tab] To Open Ipad Company Menu
    /// </summary>
    OPEN_TABLET_MENU,
    /// <summary>
    /// Close Tablet Menu
    /// </summary>
    CLOSE_TABLET,
    /// <summary>
    /// Serve an NPC (Market)(Check FarmStoreController Script)
    /// </summary>
    SERVE_CUSTOMER_MARKET,
    /// <summary>
    /// After putting a seed to a Rack (Check InteractableGrowbedStorage)
    /// </summary>
    PUT_PLANT_ON_RACK,
    /// <summary>
    /// After putting a fish to a Rack (Check InteractableGrowbedStorage)
    /// </summary>
    PUT_FISH_ON_RACK,
    /// <summary>
    /// After api/profile/update-progress is called for Growbed
    /// </summary>
    COMPLETE_BUILD_GROWBED,
    /// <summary>
    /// From Menu(Pause/Main) or First Person
    /// </summary>
    QUIT_GAME,
    /// <summary>
    /// From Pause Menu to Main Menu
    /// </summary>
    BACK_TO_MAIN_MENU,
    /// <summary>
    /// Save Game From Pause Menu
    /// </summary>
    SAVE_GAME,
    /// <summary>
    /// From Pause Menu to In-Game
    /// </summary>
    RESUME_GAME,
    /// <summary>
    /// From In-Game to the Tablet Menu
    /// </summary>
    PAUSE_GAME,
    /// <summary>
    /// Can Be Triggered From TABLET, NOT PLAYER!!! (Check - Grow Bed API)
    /// </summary>
    BUY_GROWBED,
    /// <summary>
    /// Can Be Triggered From TABLET, NOT PLAYER!!! (Check - Seed Plant API)
    /// </summary>
    BUY_SEED_PLANT,
    /// <summary>
    /// Can Be Triggered From TABLET, NOT PLAYER!!! (Check - Seed API)
    /// </summary>
    BUY_SEED_FISH,
    /// <summary>
    /// Auto Trigger When Game Completed;
    /// </summary>
    GAME_BUY_OR_WISHLIST_IN_CHAPTER,
    /// <summary>
    /// Show Wishlist UI in Game;
    /// </summary>
    GAME_BUY_OR_WISHLIST_IN_DEMO_COMPLETE,
    /// <summary>
    /// Auto Trigger When Game Completed;
    /// </summary>
    GAME_EA_COMPLETED,
    /// <summary>
    /// Applying Settings Options
    /// </summary>
    APPLY_SETTINGS,
    /// <summary>
    /// This is the only member with no comment saying when it is sent.
    /// </summary>
    BUY_RACK,
}
