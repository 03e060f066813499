/*
 * Shows either a box's name and icon or an empty-state message, switching which of two containers
 * is active so exactly one of them is visible after either public method runs.
 */
using Quantum.Core.View;
using Quantum.Seed.Modules.Language;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Aquaponics.BoxInfo
{
    public class BoxInfoView : CanvasView
    {
        [SerializeField]
        private Transform contentContainer;
        [SerializeField]
        private TextMeshProUGUI name_txt;
        [SerializeField]
        private Image icon_img;

        [SerializeField]
        private Transform emptyContainer;
        [SerializeField]
        private TextMeshProUGUI empty_txt;

        public void updateView(string _name, Sprite _icon)
        {
            // A null or empty name counts as no box, so the icon is ignored and the empty view is
            // shown instead.
            if (string.IsNullOrEmpty(_name))
            {
                setEmptyView();
                return;
            }

            name_txt.SetText(_name);
            icon_img.sprite = _icon;

            emptyContainer.gameObject.SetActive(false);
            contentContainer.gameObject.SetActive(true);
        }

        /// <summary>
        /// The default argument is a key rather than display text, and it is passed through
        /// translate() before being set.
        /// </summary>
        public void setEmptyView(string _emptyText = LangKey.EMPTY_BOX)
        {
            empty_txt.SetText(_emptyText.translate());
            emptyContainer.gameObject.SetActive(true);
            contentContainer.gameObject.SetActive(false);
        }
    }

    class LangKey
    {
        public const string EMPTY_BOX = "Empty box";
    }
}
