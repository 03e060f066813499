/*
 * Captures gameplay screenshots and saves them as PNG files in a folder under the user's Pictures
 * folder. F7 captures the full screen, and F8 renders through Camera.main and marks the file
 * "clean". Both paths switch ScreenshotHelper to its high render mode, capture asynchronously and
 * pass the texture to onCompleteTakingGameScreenshot, which names and writes the file.
 * isTakingScreenshot is set when a capture starts and cleared only after the file is saved, so key
 * presses in between are ignored.
 */
using Quantum.Utils;
using UnityEngine;

namespace RENNOVIA.Screenshot 
{
    public class ScreenshotManager : MonoBehaviour
    {
        /// <summary>
        /// Resolved once when the class is first used; the resulting folder depends on the
        /// operating system user.
        /// </summary>
        private static readonly string MY_PICTURES_FOLDER = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
        public static readonly string SCREENSHOTS_FILE_PATH = MY_PICTURES_FOLDER + "/Hydroponics Farm and Store Simulator Screenshots";
        private const string GAME_NAME = "Hydroponics Farm and Store Simulator";

        private bool isTakingScreenshot;

        void Update()
        {
            if (isTakingScreenshot)
            {
                return;
            }
            if (Input.GetKeyDown(KeyCode.F8))
            {
                takeGameScreenshotWithoutUI();
            }
            else if (Input.GetKeyDown(KeyCode.F7))
            {
                takeGameScreenshotWithUI();
            }
        }

        public void takeGameScreenshotWithUI()
        {
            isTakingScreenshot = true;
            takeScreenshot((Texture2D _tex) =>
            {
                onCompleteTakingGameScreenshot(_tex, "");
            },true);
        }

        public void takeGameScreenshotWithoutUI()
        {
            isTakingScreenshot = true;
            takeScreenshot(Camera.main, (Texture2D _tex) =>
            {
                onCompleteTakingGameScreenshot(_tex, "clean");
            }, true);
        }

        void onCompleteTakingGameScreenshot(Texture2D _texture2D, string _additionalName)
        {
            // The timestamp runs year, month, day, hour, minute and second with no separators, so
            // names sort by capture time, and two shots within the same second get the same file
            // name.
            string dateTime = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            // Full-screen shots pass an empty suffix, so their name ends in a dash before ".png";
            // camera shots end in "-clean".
            string fileName = GAME_NAME + "-" + dateTime + "-" + _additionalName;
            string savePath = SCREENSHOTS_FILE_PATH + "/" + fileName + ".png";
            LocalFileUtil.saveImageToPNG(savePath, _texture2D);
            isTakingScreenshot = false;

            Debug.Log("Screenshots Save to: " + savePath);
        }

        /// <summary>
        /// Follows the same flow as the public overload but captures the whole screen rather than
        /// one camera.
        /// </summary>
        void takeScreenshot(System.Action<Texture2D> _onCompleted, bool _useRenderModeHigh = false)
        {
            ScreenshotHelper.iClear(true, true);
            if (_useRenderModeHigh)
            {
                renderModeHigh();
            }
            ScreenshotHelper.iCaptureScreen(_texture2D =>
            {
                _onCompleted?.Invoke(_texture2D);
            });
        }

        public void takeScreenshot(Camera _camera, System.Action<Texture2D> _onCompleted, bool _useRenderModeHigh = false)
        {
            ScreenshotHelper.iClear(true, true);
            if (_useRenderModeHigh)
            {
                renderModeHigh();
            }
            ScreenshotHelper.iCaptureWithCamera(_camera, _texture2D =>
            {
                _onCompleted?.Invoke(_texture2D);
            }, 0);
        }

        /// <summary>
        /// Switches ScreenshotHelper to capture on OnUpdateRender and sets its anti-aliasing level
        /// to 8.
        /// </summary>
        void renderModeHigh()
        {
            ScreenshotHelper.SetRenderMode(ScreenshotHelper.RenderMode.OnUpdateRender);
            ScreenshotHelper.AntiAliasingLevel = 8;
        }
    }
}
