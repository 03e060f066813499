/*
 * Shows one read-only skill bar: a label, the raw value as text, and a slider scaled from 0 to the
 * given maximum.
 */
using Quantum.Core.Objects;
using Quantum.Seed.Extensions;
using Quantum.Seed.Modules.Language;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Aquaponics.Tablet
{
    public class SingleEmployeeStatsBar : MonoObject
    {
        [SerializeField] TMP_Text statsName_txt;
        [SerializeField] TMP_Text statsValue_txt;
        [SerializeField] Slider statsBar_slider;

        internal void setAppearance(string _statName, int _statCurrentValue, int _statMaxValue)
        {
            statsName_txt.text = _statName;
            statsValue_txt.text = _statCurrentValue.ToString();

            statsBar_slider.interactable = false;
            statsBar_slider.minValue = 0;
            // The maximum is set before the value so the slider clamps the value against the new
            // range. Example: a score of 130 with a maximum of 100 reads "130" but fills the bar.
            statsBar_slider.maxValue = (float)_statMaxValue;
            statsBar_slider.value = (float)_statCurrentValue;
        }
    }
}
