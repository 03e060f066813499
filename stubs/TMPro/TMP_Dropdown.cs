// Stand-in for TextMeshPro's TMP_Dropdown (TextMeshPro is not available here): the options, the chosen index
// (kept within the options; setting it raises onValueChanged when it changes, SetValueWithoutNotify does
// not) and the caption showing the chosen option. The host chooses an option by setting value.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable
    {
        /// <summary>
        /// OptionData here holds only text; TextMeshPro's also carries an image sprite for the
        /// option.
        /// </summary>
        [Serializable]
        public class OptionData
        {
            [SerializeField]
            private string m_Text;

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                m_Text = text;
            }

            public string text
            {
                get { return m_Text; }
                set { m_Text = value; }
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField]
        private TMP_Text m_CaptionText;

        [SerializeField]
        private List<OptionData> m_Options = new List<OptionData>();

        [SerializeField]
        private int m_Value;

        [SerializeField]
        private DropdownEvent m_OnValueChanged = new DropdownEvent();

        // The label showing the chosen option. Unset, it is a "Label" child made on first use, as a new
        // dropdown in Unity's editor has.
        public TMP_Text captionText
        {
            get
            {
                // TextMeshPro's getter returns the field as it stands, null when unset; only this
                // stub builds a label here.
                if (m_CaptionText == null)
                {
                    m_CaptionText = createLabel();
                    refreshShownValue();
                }
                return m_CaptionText;
            }
            set
            {
                m_CaptionText = value;
                refreshShownValue();
            }
        }

        public List<OptionData> options
        {
            get { return m_Options; }
            set
            {
                m_Options = value;
                refreshShownValue();
            }
        }

        public int value
        {
            get { return m_Value; }
            set { setValue(value, true); }
        }

        public DropdownEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        public void SetValueWithoutNotify(int input)
        {
            setValue(input, false);
        }

        public void AddOptions(List<string> options)
        {
            foreach (string option in options)
            {
                m_Options.Add(new OptionData(option));
            }
            refreshShownValue();
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            refreshShownValue();
        }

        private void setValue(int input, bool sendCallback)
        {
            if (input == m_Value || m_Options.Count == 0)
            {
                return;
            }
            m_Value = Mathf.Clamp(input, 0, m_Options.Count - 1);
            refreshShownValue();
            if (sendCallback)
            {
                m_OnValueChanged.Invoke(m_Value);
            }
        }

        private void refreshShownValue()
        {
            // Only the caption text is refreshed here; TextMeshPro's refresh also sets the caption
            // image from the chosen option's sprite.
            if (m_CaptionText != null)
            {
                m_CaptionText.text = m_Value >= 0 && m_Value < m_Options.Count ? m_Options[m_Value].text ?? "" : "";
            }
        }

        private TMP_Text createLabel()
        {
            GameObject label = new GameObject("Label");
            label.isPrefab = gameObject.isPrefab;
            TMP_Text caption = label.AddComponent<TextMeshProUGUI>();
            label.transform.SetParent(transform, false);
            return caption;
        }
    }
}
