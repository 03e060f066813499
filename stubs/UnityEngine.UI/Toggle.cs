// Stand-in for UnityEngine.UI.Toggle (the Unity engine is not available here): isOn raises onValueChanged
// when it changes; SetIsOnWithoutNotify does not. The host clicks it by calling OnPointerClick, which flips
// isOn when the toggle is active and interactable.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField]
        private bool m_IsOn;

        public bool isOn
        {
            get { return m_IsOn; }
            set { set(value, true); }
        }

        public void SetIsOnWithoutNotify(bool value)
        {
            set(value, false);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (takesClick)
            {
                isOn = !isOn;
            }
        }

        private void set(bool value, bool sendCallback)
        {
            if (m_IsOn == value)
            {
                return;
            }
            m_IsOn = value;
            if (sendCallback)
            {
                onValueChanged.Invoke(m_IsOn);
            }
        }
    }
}
