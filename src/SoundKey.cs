/// <summary>
/// Holds constant resource paths for sound clips, grouped into SFX and BGM folders under Sounds, so
/// callers name clips through these keys rather than literal paths.
/// </summary>
public class SoundKey
{
    public const string SFX_CLICK = "Sounds/SFX/Click";
    public const string BGM_MAIN_MENU = "Sounds/BGM/MainMenu";
    public const string BGM_GAMEPLAY = "Sounds/BGM/Gameplay";
    public const string SFX_OBJECTIVE_COMPLETE = "Sounds/SFX/ObjectiveComplete";
    public const string SFX_STORAGE_PLANT = "Sounds/SFX/StoragePlant";
    public const string SFX_STORAGE_FISH_PUT = "Sounds/SFX/StorageFishPut";
    /// <summary>
    /// From here on, the SFX_ prefix is also part of the clip's file name.
    /// </summary>
    public const string SFX_DRIP_LOW = "Sounds/SFX/SFX_Drip_Low";
    public const string SFX_CHA_CHING_MONEY = "Sounds/SFX/SFX_ChaChingMoney";
    public const string SFX_PIN_BIP = "Sounds/SFX/SFX_PinBip";
    public const string SFX_ZDEP = "Sounds/SFX/SFX_Zdep";
    public const string SFX_BUSH = "Sounds/SFX/SFX_Bush";
    public const string SFX_WoodenClick = "Sounds/SFX/SFX_WoodenClick";
}
