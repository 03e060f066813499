/*
 * Shop card for one nutrient, bought in a quantity picked on a stepper limited to 1..99. The owner
 * calls initializeData, setCurrentSystemMoney and setState, then updateAppearance to fill sprite,
 * translated texts, unlock-chapter label and buy label, enable the button by affordability and
 * reapply the stored state. Each stepper click rewrites the buy label as quantity times base
 * price; the buy button passes this card to the callback from setOnClickBuyNutrientItemAction, and
 * the owner can read the quantity through getStepperNumber.
 */
using Quantum.Core.Objects;
using Quantum.Seed.Extensions;
using Quantum.Seed.Modules.Language;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Aquaponics.Tablet
{
    public class SingleBuyNutrientItem : MonoObject
    {
        [SerializeField]
        private Image nutrientImage;
        [SerializeField]
        private TMP_Text nutrientName_txt;
        [SerializeField]
        private TMP_Text desc_txt;
        [SerializeField]
        private TMP_Text locked_txt;
        [SerializeField]
        private TMP_Text buyButton_txt;
        [SerializeField]
        private SingleStepperNumberWithInput stepperNumber;
        [SerializeField]
        private Button buyButton;

        private Nutrient.DatabaseNutrient databaseNutrient;
        private System.Action<SingleBuyNutrientItem> onClickBuyNutrientItem;

        private int currentSystemMoney;
        private int idNutrient;
        private BuyNutrientState currentState;

        protected override void onAwake()
        {
            base.onAwake();
            buyButton.OnClick(onClickBuyButton);
            // Stepper clicks only update the price label; quantity is read later by whoever
            // handles the buy.
            stepperNumber.setOnClickStepperButton(onClickStepperButton);
            // Quantity range is 1 to 99.
            stepperNumber.setMinMaxValue(1, 99);
        }

        private void onClickBuyButton()
        {
            if (onClickBuyNutrientItem != null)
                onClickBuyNutrientItem(this);
            else
                Debug.LogWarning("Callback OnClickBuyNutrientItem is Null");
        }

        internal void setOnClickBuyNutrientItemAction(System.Action<SingleBuyNutrientItem> _onClickBuyNutrientItem)
        {
            onClickBuyNutrientItem = _onClickBuyNutrientItem;
        }

        internal void initializeData(int _idNutrient, Nutrient.DatabaseNutrient _databaseNutrient)
        {
            databaseNutrient = _databaseNutrient;
            idNutrient = _idNutrient;
        }

        internal void updateAppearance()
        {
            nutrientImage.sprite = databaseNutrient.getIconSprite(idNutrient);
            nutrientName_txt.text = databaseNutrient.getName(idNutrient).translate();
            desc_txt.text = databaseNutrient.getDescription(idNutrient).translate();

            int requiredChapterUnlock = databaseNutrient.getRequiredChapterToUnlock(idNutrient);
            locked_txt.text = "(Chapter {NUMBER})".translate().Replace("{NUMBER}", requiredChapterUnlock.ToString());

            int basePrice = databaseNutrient.getBasePrice(idNutrient);
            // Shows the one-unit price; the stepper's current number is not read here, only in
            // onClickStepperButton.
            refreshNumberItem(basePrice);

            // Enabled when money covers a single unit's base price; the chosen quantity is not
            // part of this check.
            if (currentSystemMoney >= basePrice)
                buyButton.interactable = true;
            else
                buyButton.interactable = false;

            setState(currentState);
        }

        internal void setCurrentSystemMoney(int _currentSystemMoney)
        {
            currentSystemMoney = _currentSystemMoney;
        }

        /// <summary>
        /// The state is stored for updateAppearance to reapply; LOCKED hides both stepper and buy
        /// button and shows the chapter label, UNLOCKED does the opposite.
        /// </summary>
        internal void setState(BuyNutrientState _buyNutrientStates)
        {
            currentState = _buyNutrientStates;
            switch (_buyNutrientStates)
            {
                case BuyNutrientState.LOCKED:
                    nutrientImage.color = Color.white;
                    stepperNumber.gameObject.SetActive(false);
                    buyButton.gameObject.SetActive(false);
                    locked_txt.gameObject.SetActive(true);
                    break;

                case BuyNutrientState.UNLOCKED:
                    nutrientImage.color = Color.white;
                    stepperNumber.gameObject.SetActive(true);
                    buyButton.gameObject.SetActive(true);
                    locked_txt.gameObject.SetActive(false);
                    break;
            }
        }

        internal int getIdNutrient()
        {
            return idNutrient; ;
        }

        public SingleStepperNumberWithInput getStepperNumber() { return stepperNumber; }

        #region Helper Method
        private void refreshNumberItem(int _number)
        {
            buyButton_txt.text = "BUY {PRICE}".translate().Replace("{PRICE}", RENNOVIA.utils.StringUtil.getFormattedMoney(_number, false));
        }
        #endregion

        #region Action Button
        /// <summary>
        /// Label total is quantity times base price, e.g. 3 × 150 gives a formatted "BUY 450".
        /// </summary>
        private void onClickStepperButton()
        {
            int stepper = stepperNumber.getNumber();
            int priceValue = databaseNutrient.getBasePrice(idNutrient);

            refreshNumberItem(stepper * priceValue);
        }

        #endregion
    }
}
