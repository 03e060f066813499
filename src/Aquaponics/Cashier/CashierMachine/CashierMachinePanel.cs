/*
 * Fills the cashier screen for one sale and tracks how much change has been counted out.
 * initDisplay clears the screen, spawns item rows, sets the total, received and change-to-give
 * figures, and colours them by payment type. The change amount it stores is the target that
 * updateGivenText compares a running given total against, and the cashier view reads that result
 * to decide whether a submit goes through. Header and column titles are rebuilt from translated
 * strings on start and on each language refresh.
 */
using System.Collections.Generic;
using System.Linq;
using Aquaponics.Commodity;
using Aquaponics.Payment;
using Assets.Quantum.Utils;
using RENNOVIA.utils;
using Quantum.Core.Common;
using Quantum.Core.View;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using TMPro;
using UnityEngine;

namespace Aquaponics.Cashier.CashierMachine
{
    public class CashierMachinePanel : CanvasView, ILangSubscriber
    {
        [Header("Header")]
        [SerializeField]
        private StoreLevel storeLevel;
        [SerializeField]
        private StoreBalance storeBalance;
        [SerializeField]
        private TMPro.TMP_Text title_txt;

        [Header("Right Bar")]
        [SerializeField]
        private CashierPriceItem total;
        [SerializeField]
        private CashierPriceItem receive;
        [SerializeField]
        private CashierPriceItem changeToGive;

        [Header("Left Bar")]
        [SerializeField]
        private TitleCashierSlotItem titleCashierSlotItem;

        [Header("SlotItem")]
        [SerializeField]
        private CashierSlotItem prefabSlotItem;
        [SerializeField]
        private Transform cashierSlotItemContainer;



        private Color correctCash = new Color(0.04f, 0.56f, 0.39f, 1);
        private Color wrongCash = new Color(1f, 0.24f, 0f, 1);

        private readonly Color highlightBackgroundColor = new Color(0.035f, 0.4f, 0.5f);
        private readonly Color normalBackgroundColor = new Color(0.14f, 0.14f, 0.14f);
        private readonly Color highlightTextColor = new Color(0.91f, 0.82f, 0.51f);
        private readonly Color normalTextColor = new Color(1f, 1f, 1f);

        /// <summary>
        /// Running sum of the bills handed over so far; resetGiven sets it back to zero.
        /// </summary>
        private int givenTotal;
        /// <summary>
        /// Change owed for the current sale, set in initDisplay; givenTotal has to equal it
        /// exactly.
        /// </summary>
        private int changeToGiveTotal;
        private ISalesTransient salesTransient;
        protected override void onStart()
        {
            base.onStart();
            Seed.Lang.subscribe(this);
            updateTexts();
            resetView();

            storeLevel.setLevel(1, 0f);
        }

        #region display
        public void initDisplay(ISalesTransient _transient)
        {
            salesTransient = _transient;
            // Resetting first clears the rows and figures from the previous sale, so a null
            // transient leaves an empty screen with every figure at zero.
            resetView();
            if (salesTransient == null) return;

            deployItems();


            int totalPrice = salesTransient.getTotalPrices();
            total.setPrice(totalPrice);

            int totalPayment = salesTransient.getTotalPayment();
            receive.setPrice(totalPayment);

            // Change is never negative: a payment of 100 against a total of 70 gives 30, while a
            // payment of 50 gives 0 rather than -20.
            changeToGiveTotal = Mathf.Max(0, totalPayment - totalPrice);
            changeToGive.setPrice(changeToGiveTotal);

            EPaymentType _type = EnumUtil.fromInt(salesTransient.getPaymentType(), EPaymentType.None);
            updatePriceColors(_type);

            // Card payments have no cash received or change to hand back, so those figures are
            // hidden; resetView shows them again for the next sale.
            if (_type == EPaymentType.CreditCard)
            {
                changeToGive.hide();
                receive.hide();
            }

        }

        /// <summary>
        /// Card payments highlight the total and received figures, and cash payments highlight only
        /// the change figure. Any other type, including None from resetView, leaves all three in
        /// the normal colours.
        /// </summary>
        private void updatePriceColors(EPaymentType _paymentType)
        {
            receive.setBackgroundColor(_paymentType == EPaymentType.CreditCard ? highlightBackgroundColor : normalBackgroundColor);
            receive.setPriceColor(_paymentType == EPaymentType.CreditCard ? highlightTextColor : normalTextColor);

            total.setBackgroundColor(_paymentType == EPaymentType.CreditCard ? highlightBackgroundColor : normalBackgroundColor);
            total.setPriceColor(_paymentType == EPaymentType.CreditCard ? highlightTextColor : normalTextColor);

            changeToGive.setBackgroundColor(_paymentType == EPaymentType.Money ? highlightBackgroundColor : normalBackgroundColor);
            changeToGive.setPriceColor(_paymentType == EPaymentType.Money ? highlightTextColor : normalTextColor);
        }

        public void setDisplayMoneyOnStoreBalance(int _money)
        {
            storeBalance.setDisplayMoney(_money);
        }

        public void resetView()
        {
            clearItems();
            total.setPrice(0);
            receive.setPrice(0);
            changeToGive.setPrice(0);
            resetGiven();
            changeToGiveTotal = 0;

            updatePriceColors(EPaymentType.None);

            changeToGive.show();
            receive.show();
        }

        public void resetGiven()
        {
            givenTotal = 0;
            updateGivenText(0);
        }
        /// <summary>
        /// Sets no text: it adds the nominal to the running total and returns whether the total now
        /// equals the change owed. With 30 owed, giving 20 then 10 returns false then true, and a
        /// further 5 returns false again; passing 0 only re-checks.
        /// </summary>
        public bool updateGivenText(int _nominal)
        {
            givenTotal += _nominal;

            bool _result = givenTotal == changeToGiveTotal;
            return _result;
        }

        public int getGivenTotal()
        {
            return givenTotal;
        }
        public int getChangeToGive()
        {
            return changeToGiveTotal;
        }
        #endregion
        #region multiple languages
        public void refreshTranslatedTexts()
        {
            updateTexts();
        }
        private void updateTexts()
        {
            // Titles are passed already translated and upper-cased, and CashierPriceItem.setTitle
            // runs its argument through translate once more.
            total.setTitle("Total".translate().ToUpper());
            receive.setTitle("Received".translate().ToUpper());
            changeToGive.setTitle("Change to give".translate().ToUpper());

            titleCashierSlotItem.setTitle(
            "Item".translate().ToUpper(),
            "Quantity".translate().ToUpper(),
            "Price".translate().ToUpper(),
            "Summary".translate().ToUpper());

            title_txt.SetText("Cashier System".translate().ToUpper());
            storeLevel.refreshTranslatedTexts();
            storeBalance.refreshTranslatedTexts();
        }

        #endregion
        #region slot item
        private void deployItems()
        {
            // Each entry is one item group. Inside it, items are split again by their special
            // flag, so one group can produce up to two rows.
            Dictionary<int, List<ICommoditySellTransient>> salesItems = salesTransient.getGroupedSalesItems();

            foreach (KeyValuePair<int, List<ICommoditySellTransient>> item in salesItems)
            {
                List<ICommoditySellTransient> values = item.Value;

                if (values.Count <= 0) continue;

                Dictionary<bool, List<ICommoditySellTransient>> keyValuePairs = values.GroupBy(sp => sp.isCommoditySpecial()).ToDictionary(g => g.Key, g => g.ToList());

                foreach (var pair in keyValuePairs)
                {
                    CashierSlotItem spawnedSlot = Instantiate(prefabSlotItem, cashierSlotItemContainer);

                    // Name and base price come from the first item of the whole group, not of the
                    // subset. For example, a group of three with one special item gives a row of
                    // quantity 2 at the base price and a row of quantity 1 with the special mark
                    // and a multiplied price.
                    string _name = values[0].getName();
                    int _price = values[0].getSellPrice();
                    int _qty = pair.Value.Count;

                    if (pair.Key == true)
                    {
                        _name += CommodityConstants.SPECIAL_MARK_NAME;
                        _price *= CommodityConstants.SPECIAL_PRICE_MULTIPLIER;
                    }

                    spawnedSlot.setDisplay(_name, _qty, _price);
                }

            }
        }


        private void clearItems()
        {
            for (int i = cashierSlotItemContainer.childCount - 1; i >= 0; i--)
            {
                Destroy(cashierSlotItemContainer.GetChild(i).gameObject);
            }
        }
        #endregion
    }
}
