/*
 * Caps and reads the frame rate through Unity's global settings.
 */
using UnityEngine;

namespace Aquaponics.Setting.Scripts
{
    public class FPSLimiter
    {
        public static void setLimitFPS(int _frameRate)
        {  
            // Turning vSync off is needed because Unity ignores targetFrameRate while vSyncCount
            // is nonzero.
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = _frameRate;
        }

        public static int getCurrentLimitFPS()
        {
            return Application.targetFrameRate;
        }
    }
}
