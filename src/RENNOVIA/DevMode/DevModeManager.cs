/*
 * Switches the QuantumConsole on or off when F2 and F3 are held down together, and registers a
 * test console command that logs a message.
 */
using UnityEngine;
using QFSW.QC;

namespace RENNOVIA.DevMode
{
    public class DevModeManager : MonoBehaviour
    {
        private QuantumConsole quantumConsole;

        /// <summary>
        /// Held-key flags, set on key down and cleared on key up, so the two keys can be pressed in
        /// either order.
        /// </summary>
        private bool dKeyPressed;
        private bool mKeyPressed;

        protected virtual void Awake()
        {
            // The console is looked up once here, and Update expects one to exist.
            quantumConsole = FindObjectOfType<QuantumConsole>();
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.F2))
            {
                dKeyPressed = true;
            }
            else if(Input.GetKeyUp(KeyCode.F2))
            {
                dKeyPressed = false;
            }

            if (Input.GetKeyDown(KeyCode.F3))
            {
                mKeyPressed = true;
            }
            else if (Input.GetKeyUp(KeyCode.F3))
            {
                mKeyPressed = false;
            }

            if (dKeyPressed && mKeyPressed)
            {
                // Both flags are cleared so holding the keys switches the console once. Both keys
                // must be pressed again to switch it back.
                dKeyPressed = false;
                mKeyPressed = false;
                if(quantumConsole.IsActive)
                {
                    quantumConsole.Deactivate();
                }
                else
                {
                    quantumConsole.Activate(true);
                }
            }
        }

        [Command("rennovia-test")]
        public static void rennoviaTest()
        {
            Debug.Log("Test Dev Mode Manager");
        }
    }

}
