/*
 * Reads settings from PlayerPrefs with these defaults for unsaved keys: walking effect off,
 * sensitivity 1.0, field of view 80, fog on.
 */
using UnityEngine;

namespace Aquaponics.Setting.Scripts
{
    public static class SettingUtil
    {
        /// <summary>
        /// Booleans are stored as ints, and only exactly 1 counts as true.
        /// </summary>
        public static bool isWalkingEffectEnabled()
        {
            return PlayerPrefs.GetInt(SettingKey.WalkingEffectEnabled, 0) == 1;
        }

        public static float getCameraSensitivity()
        {
            return PlayerPrefs.GetFloat(SettingKey.CameraSensitivity, 1.0f);
        }
        public static float getCameraFOV()
        {
            return PlayerPrefs.GetFloat(SettingKey.FieldOfView, 80);
        }
        public static bool isFogEnabled()
        {
            return PlayerPrefs.GetInt(SettingKey.FOGEnabled, 1) == 1;
        }
    }
}
