/*
 * One report row of three text labels, a title, a separator and a value, each set together with
 * its own color. The daily report view sets titles when refreshing translations and values on each
 * update.
 */
using TMPro;
using Quantum.Core.Common;
using UnityEngine;
using UnityEngine.UI;
using Quantum.Core.Objects;

namespace Hydroponic.DailyReport
{
    public class SingleContentReport : MonoObject
    {
        [SerializeField] private TMP_Text title_txt;
        [SerializeField] private TMP_Text separator_txt;
        [SerializeField] private TMP_Text value_txt;

        internal void setValue(string _value, Color _color)
        {
            value_txt.text = _value;
            value_txt.color = _color;
        }

        internal void setTitle(string _title, Color _color)
        {
            title_txt.text = _title;
            title_txt.color = _color;
        }

        internal void setSeparator(string _separator, Color _color)
        {
            separator_txt.text = _separator;
            separator_txt.color = _color;
        }
    }
}
