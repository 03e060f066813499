// Stands in for the Unity Input System (not available here): controls of the keyboard and of the actions
// the host presses; a control is pressed while the host holds it.
namespace UnityEngine.InputSystem
{
    public class InputControl
    {
        public virtual bool IsPressed()
        {
            return false;
        }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl : InputControl
    {
        private int pressFrame = -1;

        public bool isPressed { get; private set; }

        /// <summary>True during the frame the press was fed for.</summary>
        public bool wasPressedThisFrame => isPressed && pressFrame == Time.frameCount;

        public override bool IsPressed()
        {
            return isPressed;
        }

        internal void press(int frame)
        {
            isPressed = true;
            pressFrame = frame;
        }

        internal void release()
        {
            isPressed = false;
        }
    }

    public class KeyControl : ButtonControl
    {
    }
}
