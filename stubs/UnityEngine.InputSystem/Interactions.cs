// Stands in for the Unity Input System (not available here): the interactions the game tells apart in
// CallbackContext.interaction (a press clicks, a hold starts timed hold progress).
namespace UnityEngine.InputSystem
{
    public interface IInputInteraction
    {
    }
}

namespace UnityEngine.InputSystem.Interactions
{
    public class HoldInteraction : IInputInteraction
    {
    }

    public class PressInteraction : IInputInteraction
    {
    }
}
