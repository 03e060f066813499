/*
 * Drives one overlay legend entry: a title label and one sprite shown in both the mask image and
 * the icon image, with show toggling the whole GameObject.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace RENNOVIA.UI.Legend {

    public class OverlayLegendIcon : MonoBehaviour {

        [SerializeField] private Image iconMask = null;
        [SerializeField] private Image icon = null;
        [SerializeField] private TMP_Text title_txt = null;

        private void Awake()
        {

        }

        public void show(bool _value)
        {
            gameObject.SetActive(_value);
        }

        public void setIcon(Sprite _icon)
        {
            iconMask.sprite = _icon;
            icon.sprite = _icon;
        }

        public void setTitle(string _text)
        {
            title_txt.SetText(_text);
        }
    }
}
