/*
 * Keeps an ordered list of unique legend strings and redraws legend_txt after every change. Each
 * entry is passed through translate(), and the results are joined with newlines.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using Quantum.Seed.Modules.Language;

namespace RENNOVIA.UI.Legend {

    public class LegendView : MonoBehaviour {

        [SerializeField] private TMP_Text legend_txt = null;
        private List<string> currentLegends = new List<string>();

        public void addLegendText(string _text, bool _isFirst = false)
        {
            //Prevent adding the same text
            if (currentLegends.Contains(_text))
            {
                return;
            }
            // _isFirst puts the text at the top instead of the bottom. Duplicates are rejected
            // before this point, even when the existing copy sits elsewhere in the order.
            if (_isFirst)
            {
                currentLegends.Insert(0, _text);
            }
            else
            {
                currentLegends.Add(_text);
            }
            updateLegendText();
        }

        public void removeLegendText(string _text)
        {
            if (currentLegends.Contains(_text))
            {
                currentLegends.Remove(_text);
            }
            // Redraws even when the text was not in the list.
            updateLegendText();
        }

        public void setLegendText(string _text)
        {
            currentLegends.Clear();
            currentLegends.Add(_text);
            updateLegendText();
        }

        /// <summary>
        /// A newline goes after every entry except the last, so ["a", "b"] becomes translated "a",
        /// a newline, then translated "b"; an empty list clears the label.
        /// </summary>
        void updateLegendText()
        {
            string text = "";
            for (int i = 0; i < currentLegends.Count; i++)
            {
                string _legendTxt = currentLegends[i].translate();
                if (i < currentLegends.Count - 1)
                {
                    _legendTxt += "\n";
                }
                text += _legendTxt;
            }
            legend_txt.SetText(text);
        }
    }
}
