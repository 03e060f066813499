/*
 * Wraps one tab button, holding its click callback, icon and label colours, and the untranslated
 * label text. refreshTranslatedTexts translates that text again each time it is called, including
 * from setText.
 */
using Quantum.Seed.Extensions;
using Quantum.Seed.Modules.Language;
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Aquaponics.Tablet
{
    public class TabButton : MonoBehaviour, ILangSubscriber
    {
        [SerializeField] private Button tab_btn;
        [SerializeField] private Image tab_icon;
        [SerializeField] private TMP_Text tab_txt;
        private string tabText;
        /// <summary>
        /// Read only at click time, so setActionButton may be called before or after Start.
        /// </summary>
        private Action OnClick { get; set; }

        private void Start()
        {
            tab_btn.OnClick(onClickButton);
        }

        private void onClickButton()
        {
            OnClick?.Invoke();
        }

        public Button getButton()
        {
            return tab_btn;
        }

        public void setActionButton(Action _action)
        {
            OnClick = _action;
        }

        public void setColorIcon(Color _color)
        {
            tab_icon.color = _color;
        }

        public void setColorText(Color _color)
        {
            tab_txt.color = _color;
        }

        public void setText(string _text)
        {
            this.tabText = _text;
            refreshTranslatedTexts();
        }

        /// <summary>
        /// Translates the stored untranslated text, so the label can be rebuilt in the current
        /// language at any time.
        /// </summary>
        public void refreshTranslatedTexts()
        {
            tab_txt.SetText(tabText.translate());
        }
    }
}
