/*
 * PlayerPrefs key names for the game's settings, from volumes and graphics to language and frame
 * limit. Each value matches its field name, and SettingUtil passes several of them to PlayerPrefs.
 */
using UnityEngine;

namespace Aquaponics.Setting.Scripts
{   
    public static class SettingKey
{
    public static string MasterVolume = "MasterVolume";
    public static string BGMVolume = "BGMVolume";
    public static string SFXVolume = "SFXVolume";
    public static string AmbientVolume = "AmbientVolume";
    public static string GraphicQuality = "GraphicQuality";
    public static string FOGEnabled = "FOGEnabled";
    public static string CameraSensitivity = "CameraSensitivity";
    public static string FieldOfView = "FieldOfView";
    public static string ActiveLanguage = "ActiveLanguage";
    public static string LimitFPS = "LimitFPS";
    public static string WalkingEffectEnabled = "WalkingEffectEnabled";
}
}
