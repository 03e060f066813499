/*
 * A stepper with a typed input field, a configurable step size, a range and a title. Every value,
 * whether from a button, setNumber or typing, passes through updateCurrentValue. That method
 * rounds the value down to a multiple of incrementalValue, clamps it to [minValue, maxValue] and
 * writes it back without raising the field's change event. The optional callback runs after button
 * clicks and after each edit of the field.
 */
using System;
using Quantum.Core.Objects;
using Quantum.Seed.Extensions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

namespace Aquaponics.Tablet
{
    public class SingleStepperNumberWithInput : MonoObject
    {
        [SerializeField] TMP_Text title_txt;
        [SerializeField] Button increment_btn;
        [SerializeField] Button decrement_btn;
        [SerializeField] TMP_InputField inputNumber_text;

        private int minValue = 1;
        /// <summary>
        /// Default range is 1 to 9999. setMinMaxValue changes the bounds for later updates but does
        /// not rewrite the number already shown.
        /// </summary>
        private int maxValue = 9999;
        private int defaultValue = 1;

        /// <summary>
        /// Step used by the buttons, and also the grid that updateCurrentValue rounds to.
        /// </summary>
        private int incrementalValue = 1;

        private string titleText = "";

        private Action OnClickStepperButton;

        #region Main Method
        protected override void onAwake()
        {
            base.onAwake();
            backToDefault();
            inputNumber_text.onValueChanged.AddListener(onInputFieldChanged);
            increment_btn.OnClick(onClickIncrement);
            decrement_btn.OnClick(onClickDecrement);
        }
        #endregion

        public void setMinMaxValue(int _min = 1, int _max = 9999)
        {
            minValue = _min;
            maxValue = _max;
        }

        public void setTitleText(string _title)
        {
            titleText = _title;
            title_txt.SetText(titleText);
        }

        #region Event button click
        private void onClickDecrement()
        {
            decrement();
            OnClickStepperButton?.Invoke();
        }

        private void onClickIncrement()
        {
            increment();
            OnClickStepperButton?.Invoke();
        }
        #endregion

        #region Stepper Number
        public void setNumber(int _number)
        {
            updateCurrentValue(_number);
        }

        private void setTextNumber(int _number)
        {
            // SetTextWithoutNotify keeps this rewrite from calling onInputFieldChanged again.
            inputNumber_text.SetTextWithoutNotify(_number.ToString());
        }

        private void increment()
        {
            int counter = int.Parse(inputNumber_text.text);
            counter += incrementalValue;
            setNumber(counter);

            if (!decrement_btn.interactable)
            {
                setInteractableDecrement(true);
            }
        }

        public void decrement()
        {
            int counter = int.Parse(inputNumber_text.text);
            // Reaching or passing minValue pins the value at minValue and disables minus. Example:
            // 5 minus a step of 5 gives 0, which becomes 1 with a minimum of 1.
            counter -= incrementalValue;
            if (counter <= minValue)
            {
                counter = minValue;
                setInteractableDecrement(false);
            }
            setNumber(counter);
        }
        #endregion

        private void setInteractableDecrement(bool _interactable)
        {
            decrement_btn.interactable = _interactable; ;
        }

        public void backToDefault()
        {
            setNumber(defaultValue);
            setInteractableDecrement(false);
        }

        public int getNumber()
        {
            return int.Parse(inputNumber_text.text);
        }

        public void setOnClickStepperButton(Action _onClickStepperButton)
        {
            OnClickStepperButton = _onClickStepperButton;
        }

        public void setIncrementalValue(int _value)
        {
            incrementalValue = _value;
        }

        private void onInputFieldChanged(string arg0)
        {
            // Empty or non-numeric input counts as 0, and the clamp then raises it to minValue, so
            // clearing the field shows the minimum.
            if (String.IsNullOrEmpty(arg0))
            {
                arg0 = "0";
            }

            if (!int.TryParse(arg0, out int result))
            {
                result = 0;
            }
            updateCurrentValue(result);
            // Read back after clamping, so minus is enabled only when the stored value is above
            // minValue.
            setInteractableDecrement(getNumber() > minValue);
            OnClickStepperButton?.Invoke();
        }

        private void updateCurrentValue(int _targetValue)
        {
            // Integer division drops the remainder. Example: with a step of 5, 12 becomes 10 and 3
            // becomes 0. The clamp then lifts 0 to minValue 1 and caps anything above maxValue.
            int newTargetValue = Mathf.Clamp(Mathf.FloorToInt(_targetValue / incrementalValue) * incrementalValue, minValue, maxValue); // Validate
            setTextNumber(newTargetValue);
        }
    }
}
