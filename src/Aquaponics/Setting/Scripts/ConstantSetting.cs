/*
 * Holds the default values and allowed ranges for the settings: frame-rate choices, language,
 * volumes, camera field of view and sensitivity, and two on/off flags.
 */
using System.Collections.Generic;

namespace Aquaponics.Setting.Scripts
{
    public class ConstantSetting
    {
        /// <summary>
        /// Frame-rate caps offered as choices; DEFAULT_LIMIT_FPS is one of them.
        /// </summary>
        public static readonly List<int> LIST_LIMIT_FPS = new List<int>() { 30, 60, 120 };

        public const string DEFAULT_LANGUAGE = "English";
        public const float DEFAULT_VOLUME_MASTER = 0.8f;
        public const float DEFAULT_VOLUME_SFX = 0.8f;
        public const float DEFAULT_VOLUME_BGM = 0.25f;
        public const float DEFAULT_VOLUME_AMBIENT = 0.8f;
        public const float DEFAULT_CAMERA_FOV = 80f;
        public const int DEFAULT_LIMIT_FPS = 120;
        public const int DEFAULT_WALKING_EFFECT_ENABLED = 0;
        public const int DEFAULT_FOG_ENABLED = 1;

        /// <summary>
        /// The default field of view of 80 equals the maximum of this range.
        /// </summary>
        public const float  MIN_CAMERA_FOV = 66f;
        public const float MAX_CAMERA_FOV = 80f;

        public const float DEFAULT_CAMERA_SENSITIVITY = 1f;
        public const float MIN_CAMERA_SENSITIVITY = 0.1f;
        public const float MAX_CAMERA_SENSITIVITY = 2f;
    }
}
