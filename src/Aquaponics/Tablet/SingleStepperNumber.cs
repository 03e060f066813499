/*
 * A plus/minus stepper whose value lives only in the text label. Each step parses the label,
 * changes the value by one and writes it back through setNumber. setNumber also disables the minus
 * button when the value is at or below minValue. After each button click the optional callback
 * runs, so it can read the new value with getNumber.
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
    public class SingleStepperNumber : MonoObject
    {
        [SerializeField] private Button increment_btn;
        [SerializeField] private Button decrement_btn;
        [SerializeField] private TMP_Text number_text;

        private int minValue = 1;
        private int defaultValue = 1;

        /// <summary>
        /// Optional listener, run on either button click after the value has already changed.
        /// </summary>
        private Action OnClickStepperButton;

        #region Main Method
        protected override void onAwake()
        {
            base.onAwake();
            // Starts every instance at defaultValue with the minus button disabled.
            backToDefault();

            increment_btn.OnClick(onClickIncrement);
            decrement_btn.OnClick(onClickDecrement);
        }
        #endregion

        #region Event Button Click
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
            number_text.text = _number.ToString();
            // Example: 2 leaves minus clickable, while 1 disables it because 1 is not above
            // minValue.
            setInteractableDecrement(_number > minValue);
        }

        private void increment()
        {
            int counter = int.Parse(number_text.text);
            counter++;
            setNumber(counter);

            if (!decrement_btn.interactable)
            {
                setInteractableDecrement(true);
            }
        }
        
        public void decrement()
        {
            // Does not clamp. The lower bound rests on the minus button being disabled once the
            // value reaches minValue.
            int counter = int.Parse(number_text.text);
            counter--;
            setNumber(counter);
            if (counter <= minValue)
            {
                setInteractableDecrement(false);
            }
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
            // Reads the label, so it returns whatever setNumber last wrote.
            return int.Parse(number_text.text);
        }

        public void setOnClickStepperButton(Action _onClickStepperButton)
        {
            OnClickStepperButton = _onClickStepperButton;
        }
    }
}
