// Stand-in for UnityEngine.UI.Selectable and Navigation (the Unity engine is not available here): whether a
// control takes input, its keyboard/gamepad navigation setting, and its target Image.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct Navigation
    {
        public enum Mode
        {
            None = 0,
            Horizontal = 1,
            Vertical = 2,
            Automatic = 3,
            Explicit = 4
        }

        public Mode mode { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField]
        private Navigation m_Navigation = new Navigation { mode = Navigation.Mode.Automatic };

        [SerializeField]
        private bool m_Interactable = true;

        [SerializeField]
        private Graphic m_TargetGraphic;

        public Navigation navigation
        {
            get { return m_Navigation; }
            set { m_Navigation = value; }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        // The target graphic as an Image. Unset, it is the Graphic on the same GameObject, which is what
        // Unity's editor assigns to a new control.
        public Image image
        {
            get
            {
                if (m_TargetGraphic == null)
                {
                    m_TargetGraphic = GetComponent<Graphic>();
                }
                return m_TargetGraphic as Image;
            }
            set { m_TargetGraphic = value; }
        }

        // Whether a pointer click acts now: the control is active and enabled and interactable.
        internal bool takesClick => isActiveAndEnabled && m_Interactable;
    }
}
