/*
 * Extends ProgressView with a TMP_Text label whose contents updateText replaces; text_txt must be
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace RENNOVIA.ProgressView
{

    public class ProgressViewWithText : ProgressView
    {
        [SerializeField] private TMP_Text text_txt = null;

        public void updateText(string _text)
        {
            text_txt.SetText(_text);
        }
    }

}
