/*
 * A label made of an icon and a title text, each set separately by callers.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Label
{
    public class LabelView : MonoBehaviour
    {
        [SerializeField] private Image icon_img;
        [SerializeField] private TMP_Text title_txt;

        public void setIcon(Sprite _icon)
        {
            icon_img.sprite = _icon;
            // A null sprite hides the icon object, so a label without an icon shows only its
            // title.
            icon_img.gameObject.SetActive(_icon != null);
        }

        public void setTitle(string _title)
        {
            title_txt.text = _title;
        }
    }
}
