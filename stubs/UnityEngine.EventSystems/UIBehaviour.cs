// Stand-in for UnityEngine.EventSystems.UIBehaviour (the Unity engine is not available here): the base of the
// UI components, with the engine messages as overridable methods. OnCanvasHierarchyChanged is sent by Canvas
// when it is enabled or disabled.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnCanvasHierarchyChanged()
        {
        }

        internal void canvasHierarchyChanged()
        {
            OnCanvasHierarchyChanged();
        }
    }
}
