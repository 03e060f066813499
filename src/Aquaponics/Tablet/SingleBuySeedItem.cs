/*
 * Shop card for one seed commodity sold in boxes, with the box count picked on a stepper limited
 * to 1..99. The owner calls initializeData, setCurrentSystemMoney and setState, then
 * updateAppearance to fill sprite and texts, the per-box price line, unlock-chapter label and buy
 * label, enable the button by affordability and reapply the stored state. Each stepper click
 * rewrites the buy label as boxes times base price; the buy button passes this card to the
 * callback from setOnClickBuySeedItemAction, and the owner reads the quantity via
 * getStepperNumber.
 */
using RENNOVIA.utils;
using Quantum.Core.Objects;
using Quantum.Seed.Extensions;
using Quantum.Seed.Modules.Language;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Aquaponics.Tablet
{
    public class SingleBuySeedItem : MonoObject
    {

        [SerializeField]
        private Image commodityImage;
        [SerializeField]
        private TMP_Text commodityName_txt;
        [SerializeField]
        private TMP_Text desc_txt;
        [SerializeField]
        private TMP_Text price_txt;
        [SerializeField]
        private TMP_Text buyButton_txt;
        [SerializeField]
        private TMP_Text locked_txt;
        [SerializeField]
        private GameObject priceGroup;
        [SerializeField]
        private Button buyButton;
        [SerializeField]
        private SingleStepperNumberWithInput stepperNumber;
        [SerializeField]
        private TMP_Text pricePerBox_txt;

        private Commodity.DatabaseCommodity databaseCommodity;
        private System.Action<SingleBuySeedItem> onClickBuySeedItem;

        private int currentSystemMoney;
        private int idCommodity;
        private BuyCommodityState currentState;

        protected override void onAwake()
        {
            base.onAwake();
            // Stepper clicks only refresh the buy label; the chosen count is read later through
            // getStepperNumber.
            stepperNumber.setOnClickStepperButton(onClickStepperButton);
            stepperNumber.setMinMaxValue(1, 99);
            buyButton.OnClick(onClickBuyButton);
        }

        protected override void onStart()
        {
            base.onStart();
            // Sets the "Price per box" label at start, and updateAppearance sets it again on every
            // refresh.
            updatePricePerBoxText();
        }

        private void onClickBuyButton()
        {
            if (onClickBuySeedItem != null)
                onClickBuySeedItem(this);
            else
                Debug.LogWarning("Callback OnClickBuySeedItem is Null");
        }

        internal void setOnClickBuySeedItemAction(Action<SingleBuySeedItem> _onClickBuySeedItem)
        {
            onClickBuySeedItem = _onClickBuySeedItem;
        }

        internal void initializeData(int _idCommodity, Commodity.DatabaseCommodity _databaseCommodity)
        {
            databaseCommodity = _databaseCommodity;
            idCommodity = _idCommodity;
        }

        internal void updateAppearance()
        {
            commodityImage.sprite = databaseCommodity.getIconSeed(idCommodity);
            commodityName_txt.text = databaseCommodity.getCommodityName(idCommodity).translate();
            desc_txt.text = databaseCommodity.getDescription(idCommodity).translate();
			
			int requiredChapterUnlock = databaseCommodity.getRequiredChapterToUnlock(idCommodity);
            locked_txt.text = "(Chapter {NUMBER})".translate().Replace("{NUMBER}", requiredChapterUnlock.ToString());

            int basePrice = databaseCommodity.getBasePrice(idCommodity);
            int numberPerBox = databaseCommodity.getNumbeOfItemInABox(idCommodity);
            // Translates the template first, then fills it in: a base price of 100 with 10 items
            // per box gives the formatted 100 followed by "/10 pcs", the suffix styled by
            // TextMeshPro rich-text tags.
            price_txt.text = "{PRICE} <color=#81D3E8><size=12>/{PCS_NUMBER} pcs</size></color>".translate().
                Replace("{PRICE}", RENNOVIA.utils.StringUtil.getFormattedMoney(basePrice,false)).
                Replace("{PCS_NUMBER}", numberPerBox.ToString());


            // Starts the buy label at one box's price; the stepper's current number is not read
            // here.
            refreshNumberItem(basePrice);
            updatePricePerBoxText();

            // Enabled when money covers one box's base price, equality included; the chosen box
            // count does not enter the check.
            if (currentSystemMoney >= basePrice)
                buyButton.interactable = true;
            else
                buyButton.interactable = false;

            setState(currentState);
        }

        private void updatePricePerBoxText() { pricePerBox_txt.SetText("Price per box".translate(), true); }

        internal void setCurrentSystemMoney(int _currentSystemMoney)
        {
            currentSystemMoney = _currentSystemMoney;
        }

        /// <summary>
        /// The state is stored for updateAppearance to reapply. Both cases keep the price group
        /// visible; LOCKED hides stepper and buy button and shows the chapter label, UNLOCKED does
        /// the reverse, and other values change nothing but the stored state.
        /// </summary>
        internal void setState(BuyCommodityState _buyGrowbedStates)
        {
            currentState = _buyGrowbedStates;
            switch (_buyGrowbedStates)
            {
                case BuyCommodityState.LOCKED:
                    commodityImage.color = Color.white;
                    priceGroup.SetActive(true);
                    stepperNumber.gameObject.SetActive(false);
                    buyButton.gameObject.SetActive(false);
                    locked_txt.gameObject.SetActive(true);
                    break;

                case BuyCommodityState.UNLOCKED:
                    commodityImage.color = Color.white;
                    stepperNumber.gameObject.SetActive(true);
                    buyButton.gameObject.SetActive(true);
                    priceGroup.SetActive(true);
                    locked_txt.gameObject.SetActive(false);
                    break;
            }
        }

        internal int getIdCommodity()
        {
            return idCommodity;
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
        /// Base price is per box, so 2 boxes at 100 make the label show a formatted "BUY 200".
        /// </summary>
        private void onClickStepperButton()
        {
            int stepper = stepperNumber.getNumber();
            int priceValue = databaseCommodity.getBasePrice(idCommodity);

            refreshNumberItem(stepper * priceValue);
        }

        #endregion
    }
}
