/*
 * String keys for the settings screen's labels, grouped by section; each key is also readable
 * English text.
 */
namespace Aquaponics.Setting.Scripts
{
    public class LangKey
    {
        public const string SETTING_TITLE = "Settings";
        public const string APPLY = "Apply";
        public const string DEFAULT = "Default";

        public const string AUDIO_TITLE = "Audio";
        /// <summary>
        /// The volume labels carry a {NUM_1} placeholder followed by a percent sign, to be filled
        /// with the volume as a percentage.
        /// </summary>
        public const string MASTER_VOLUME = "Master Volume ({NUM_1}%)";
        public const string BGM_VOLUME = "BGM Volume ({NUM_1}%)";
        public const string SFX_VOLUME = "SFX Volume ({NUM_1}%)";
        public const string AMBIENT_VOLUME = "Ambient Volume ({NUM_1}%)";

        public const string GRAPHIC_TITLE = "Graphics";
        public const string QUALITY_SETTING = "Quality";
        public const string FOG_SETTING = "Fog";

        public const string GAMEPLAY_TITLE = "Gameplay";
        public const string LANGUAGE = "Language";
        public const string MAX_FPS = "Max FPS";

        public const string LOW = "Low";
        public const string MEDIUM = "Medium";
        public const string HIGH = "High";
        public const string ON = "On";
        public const string OFF = "Off";

        /// <summary>
        /// Unlike the volume keys, this placeholder is written {NUM}, without the _1 suffix and
        /// without a percent sign.
        /// </summary>
        public const string CAMERA_SENSITIVITY = "Camera Sensitivity ({NUM})";
    }
}
