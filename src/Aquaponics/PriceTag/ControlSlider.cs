/*
 * Wraps a Unity Slider and its two range labels and forwards user drags to one callback registered
 * by initListener. Range and value set through initSliderDisplay do not trigger that callback.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Aquaponics.PriceTag
{
    public class ControlSlider : MonoBehaviour
    {
        [SerializeField]
        TMP_Text min_txt;
        [SerializeField]
        TMP_Text max_txt;
        
        [SerializeField]
        Slider slider;

        /// <summary>
        /// Holds a single callback, so a later initListener call replaces the earlier one.
        /// </summary>
        private Action<float> OnValueChanged;

        void Start()
        {
            slider.onValueChanged.AddListener(onSliderChanged);
        }

        public void initListener(Action<float> _onValueChanged)
        {
            OnValueChanged = _onValueChanged;
        }
        
        public void initSliderDisplay(float _minValue, float _maxValue, float _currentValue)
        {
            slider.minValue = _minValue;
            slider.maxValue = _maxValue;
            
            // The value is set without notification so that a programmatic refresh does not call
            // back into the owner and loop.
            slider.SetValueWithoutNotify(_currentValue);
        }
        
        public void setMinMaxDisplay(float _minValue, float _maxValue)
        {
            min_txt.SetText($"{_minValue}");
            max_txt.SetText($"{_maxValue}");
        }

        void onSliderChanged(float _value)
        {
            OnValueChanged?.Invoke(_value);
        }
    }
}
