/*
 * Edits one integer price through a text field and a ControlSlider that are kept in step. A change
 * in either widget goes through updateCurrentValue, which snaps down to a multiple of
 * sliderIncrementalValue and clamps to minValue..maxValue. Both widgets are then rewritten with
 * the result. init sets the range and the value directly, without snapping or clamping.
 */
using Quantum.Core.Objects;
using UnityEngine;
using TMPro;
using UnityEngine.Events;
using UnityEngine.UI;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using RENNOVIA.utils;

namespace Aquaponics.PriceTag
{
    public class PriceTagInput : MonoObject, ILangSubscriber
    {
        [SerializeField]
        TMP_Text title_txt;
        
        [SerializeField]
        TMP_InputField inputField;
        
        [SerializeField]
        ControlSlider controlSlider;
        
        int minValue;
        int maxValue;
        
        int currentValue;

        int sliderIncrementalValue = 1;
        
        protected override void onAwake()
        {
            base.onAwake();

            inputField.onValueChanged.AddListener(onInputFieldChanged);
            controlSlider.initListener(onControlSliderChanged);
        }

        void onControlSliderChanged(float obj)
        {
            // The cast truncates any fractional slider value toward zero.
            int value = (int)obj;
            updateCurrentValue(value);
            updateDisplayInput();
        }

        void onInputFieldChanged(string arg0)
        {
            // An empty or unparsable field counts as 0, which the clamp then raises to minValue.
            if (string.IsNullOrEmpty(arg0))
            {
                arg0 = "0";
            }
            
            int value;
            if (!int.TryParse(arg0, out value))
            {
                value = 0;
            }
            updateCurrentValue(value);
            updateDisplayInput();
        }
        void updateCurrentValue(int _targetValue)
        {
            // The division is already integer division. With step 2, an input of 31 becomes 15 * 2
            // = 30, and -3 becomes -2 because integer division truncates toward zero.
            int adjustedValue = Mathf.FloorToInt(_targetValue / sliderIncrementalValue) * sliderIncrementalValue;
            // Clamping after snapping can leave a value off the step. With minimum 3 and step 2,
            // an input of 3 snaps to 2 and is clamped back to 3.
            currentValue = Mathf.Clamp(adjustedValue, minValue, maxValue);
        }
        
        public void init(int _minValue, int _maxValue, int _currentValue)
        {
            minValue = _minValue;
            maxValue = _maxValue;
            currentValue = _currentValue;

            updateDisplayInput();
            refreshTranslatedTexts();
        }

        void updateDisplayInput()
        {
            inputField.text = currentValue.ToString();
            controlSlider.initSliderDisplay(minValue, maxValue, currentValue);
            controlSlider.setMinMaxDisplay(minValue, maxValue);
        }
        
        public void refreshTranslatedTexts()
        {
            title_txt.SetText("Selling Price ($)".translate());
        }

        public int getCurrentValue()
        {
            return currentValue;
        }

        public void setSliderIncrementalValue(int _value)
        {
            sliderIncrementalValue = _value;
        }
    }
}
