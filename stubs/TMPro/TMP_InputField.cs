// Stand-in for TextMeshPro's TMP_InputField (TextMeshPro is not available here): setting text raises
// onValueChanged when it changes, SetTextWithoutNotify does not. The host types by setting text.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField]
        private string m_Text = "";

        [SerializeField]
        private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public string text
        {
            get { return m_Text; }
            set { setText(value, true); }
        }

        public OnChangeEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public void SetTextWithoutNotify(string input)
        {
            setText(input, false);
        }

        private void setText(string value, bool sendCallback)
        {
            if (m_Text == value)
            {
                return;
            }
            m_Text = (value ?? "").Replace("\0", "");
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(m_Text);
            }
        }
    }
}
