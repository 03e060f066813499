/*
 * Displays the end-of-day report panel: each figure pushed through setValue is kept in its own
 * field, and show translates all labels and writes those values into SingleContentReport rows.
 * Purchase and hiring figures are negated before display, sale figures are not, and total profit
 * is recomputed from the displayed amounts rather than taken from a caller. Other value rows are
 * colored by sign, green above zero, red below and normal at zero. The Start Next Day button runs
 * whatever callback was last given to setOnStartNextDay, and the view hides itself in onStart so
 * it stays closed until show is called.
 */
using RENNOVIA.utils;
using QFSW.QC;
using Quantum.Seed.Extensions;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Quantum.Core.View;
using Quantum.Core.Common;
using Quantum.Core.Objects;

namespace Hydroponic.DailyReport
{
    /// <summary>
    /// Rebuilds every label from the current field values in refreshTranslatedTexts, which serves
    /// as its language refresh.
    /// </summary>
    public class DailyReportView : CanvasView, ILangSubscriber
    {
        [Header("Color Settings")]
        [SerializeField] private Color colorNormal = new Color(1, 1, 1, 1f);
        /// <summary>
        /// Components are written as byte values over 255 so they can be read as ordinary 0 to 255
        /// RGB.
        /// </summary>
        [SerializeField] private Color colorRed = new Color(228f / 255f, 42f / 255f, 1f / 255f);
        [SerializeField] private Color colorGreen = new Color(1f / 255f, 228f / 255f, 156f / 255f);
        /// <summary>
        /// Used for the total profit row; the store balance text repeats the same RGB as a fixed
        /// color tag, so changing this color means changing that string too.
        /// </summary>
        [SerializeField] private Color colorHighlight = new Color(207f / 255f, 166f / 255f, 18f / 255f);

        [Header("Text Reference")]
        [SerializeField] private TMP_Text header_txt;
        [SerializeField] private TMP_Text headerDay_txt;
        [SerializeField] private TMP_Text headerStore_txt;
        [SerializeField] private TMP_Text headerIncome_txt;
        [SerializeField] private TMP_Text currentStoreBalance_txt;

        [Header("Compound Text Reference")]
        [SerializeField] private SingleContentReport totalCustomers_txt;
        [SerializeField] private SingleContentReport vegetablesSold_txt;
        [SerializeField] private SingleContentReport fishSold_txt;
        [SerializeField] private SingleContentReport income_txt;
        [SerializeField] private SingleContentReport greenhouseCosts_txt;
        [SerializeField] private SingleContentReport seedPurchase_txt;
        [SerializeField] private SingleContentReport growbedPurchase_txt;
        [SerializeField] private SingleContentReport nutrientPurchase_txt;
        [SerializeField] private SingleContentReport storeCosts_txt;
        [SerializeField] private SingleContentReport hireEmployee_txt;
        [SerializeField] private SingleContentReport rackPurchase_txt;
        [SerializeField] private SingleContentReport boxPurchase_txt;
        [SerializeField] private SingleContentReport growbedSold_txt;
        [SerializeField] private SingleContentReport rackSold_txt;
        [SerializeField] private SingleContentReport boxSold_txt;
        [SerializeField] private SingleContentReport totalProfit_txt;

        [SerializeField] Button startNextDay_btn;

        /// <summary>
        /// These fields keep their values between reports, so a figure not set before show is
        /// displayed from the previous report or from the starting values below; totalProfit is
        /// recomputed on every update regardless.
        /// </summary>
        int currentDay = 0;
        int currentStoreBalance = 0;

        int totalCustomer = 30;
        int vegetablesSold = 120;
        int fishSold = 33;
        int income = 23499;
        int seedPurchase = -5000;
        int growbedPurchase = -3200;
        int nutrientPurchase = -3200;
        int hireEmployee = 0;
        int rackPurchase = 0;
        int boxPurchase = 0;
        int growbedSold = 0;
        int rackSold = 0;
        int boxSold = 0;
        int totalProfit = 15299;

        /// <summary>
        /// Single button callback; null until setOnStartNextDay is called.
        /// </summary>
        private Action onStartNextDay;

        /// <summary>
        /// The click handler is registered once here with a click sound, and it reads
        /// onStartNextDay only when clicked, so the callback can be set later.
        /// </summary>
        protected override void onAwake()
        {
            base.onAwake();
            refreshTranslatedTexts();
            startNextDay_btn.OnClick(clickStartNextDay, true, "Sounds/SFX/Click");
        }

        /// <summary>
        /// Hides the canvas at start so the panel stays closed until the mediator calls show.
        /// </summary>
        protected override void onStart()
        {
            base.onStart();
            hide();
        }

        /// <summary>
        /// Runs at awake and again on every show, so the day number and store balance in the
        /// headers reflect the latest setValue calls.
        /// </summary>
        public void refreshTranslatedTexts()
        {
            header_txt.text = "Daily Statistics".translate();
            // The template is translated before the number is substituted, so one translation key
            // serves every day.
            headerDay_txt.text = "Day {NUMBER}".translate().Replace("{NUMBER}", currentDay.ToString());
            headerStore_txt.text = "Store".translate();
            headerIncome_txt.text = "Income".translate();
            // Doubled braces in the interpolated string produce a literal {NUMBER}, which survives
            // translation and is then replaced with the formatted balance.
            currentStoreBalance_txt.text = $"Current Store Balance   <color=#CFA612>{{NUMBER}}</color>".translate()
                .Replace("{NUMBER}", StringUtil.getFormattedMoney(currentStoreBalance));
            startNextDay_btn.GetComponentInChildren<TMP_Text>().text = "Start Next Day".translate();

            totalCustomers_txt.setTitle("Total Customers".translate(), colorNormal);
            vegetablesSold_txt.setTitle("Vegetables Sold".translate(), colorNormal);
            fishSold_txt.setTitle("Fish Sold".translate(), colorNormal);
            income_txt.setTitle("Income".translate(), colorNormal);
            greenhouseCosts_txt.setTitle("Greenhouse Costs".translate(), colorNormal);
            seedPurchase_txt.setTitle("Seed Purchase".translate(), colorNormal);
            growbedPurchase_txt.setTitle("Growbed Purchase".translate(), colorNormal);
            nutrientPurchase_txt.setTitle("Nutrient Purchase".translate(), colorNormal);
            storeCosts_txt.setTitle("Store Costs".translate(), colorNormal);
            hireEmployee_txt.setTitle("Hire Employee".translate(), colorNormal);
            rackPurchase_txt.setTitle("Rack Purchase".translate(), colorNormal);
            boxPurchase_txt.setTitle("Box Purchase".translate(), colorNormal);
            growbedSold_txt.setTitle("Growbed Sold".translate(), colorNormal);
            rackSold_txt.setTitle("Rack Sold".translate(), colorNormal);
            boxSold_txt.setTitle("Box Sold".translate(), colorNormal);
            totalProfit_txt.setTitle("Total Profit".translate(), colorHighlight);
        }

        /// <summary>
        /// Renders from stored fields, so callers must set every figure first; labels are rebuilt
        /// before the values are written.
        /// </summary>
        public override void show()
        {
            base.show();
            refreshTranslatedTexts();
            updateValue();
        }

        /// <summary>
        /// Only stores the value; nothing on screen changes until updateValue runs, normally from
        /// show. Enum values without a case are ignored, and a TOTAL_PROFIT value is replaced the
        /// next time updateValue computes the total.
        /// </summary>
        public void setValue(EnumDailyReport _enumDailyReport, int _value)
        {
            Debug.Log($"Set Value {_enumDailyReport.ToString()} = {_value}");
            switch(_enumDailyReport)
            {
                case EnumDailyReport.CURRENT_DAY:
                    currentDay = _value;
                    break;
                case EnumDailyReport.CURRENT_STORE_BALANCE:
                    currentStoreBalance = _value;
                    break;
                case EnumDailyReport.TOTAL_CUSTOMER:
                    totalCustomer = _value;
                    break;
                case EnumDailyReport.VEGETABLES_SOLD:
                    vegetablesSold = _value;
                    break;
                case EnumDailyReport.FISH_SOLD:
                    fishSold = _value;
                    break;
                case EnumDailyReport.INCOME:
                    income = _value;
                    break;
                case EnumDailyReport.SEED_PURCHASE:
                    seedPurchase = _value;
                    break;
                case EnumDailyReport.GROWBED_PURCHASE:
                    growbedPurchase = _value;
                    break;
                case EnumDailyReport.NUTRIENT_PURCHASE:
                    nutrientPurchase = _value;
                    break;
                case EnumDailyReport.HIRE_EMPLOYEE:
                    hireEmployee = _value;
                    break;
                case EnumDailyReport.RACK_PURCHASE:
                    rackPurchase = _value;
                    break;
                case EnumDailyReport.BOX_PURCHASE:
                    boxPurchase = _value;
                    break;
                case EnumDailyReport.GROWBED_SELL:
                    growbedSold = _value;
                    break;
                case EnumDailyReport.RACK_SELL:
                    rackSold = _value;
                    break;
                case EnumDailyReport.BOX_SELL:
                    boxSold = _value;
                    break;
                case EnumDailyReport.TOTAL_PROFIT:
                    totalProfit = _value;
                    break;
            }
        }

        /// <summary>
        /// Writes each stored figure into its row, formatting money amounts and coloring them by
        /// sign.
        /// </summary>
        public void updateValue()
        {
            totalCustomers_txt.setValue(totalCustomer.ToString(), getColorState(totalCustomer));
            vegetablesSold_txt.setValue(vegetablesSold.ToString(), getColorState(vegetablesSold));
            fishSold_txt.setValue(fishSold.ToString(), getColorState(fishSold));
            income_txt.setValue(StringUtil.getFormattedMoney(income, true), getColorState(income));
            
            //Calculate Total Cost
            int calSeedPurchase = seedPurchase * -1;
            // Costs are negated, so a purchase passed as 5000 displays as -5000 in red and lowers
            // the profit, while one passed as -5000 displays as 5000 in green and raises it.
            seedPurchase_txt.setValue(StringUtil.getFormattedMoney(calSeedPurchase, true), getColorState(calSeedPurchase));

            int calGrowbedPurchase = growbedPurchase * -1;
            growbedPurchase_txt.setValue(StringUtil.getFormattedMoney(calGrowbedPurchase, true), getColorState(calGrowbedPurchase));

            int calNutrientPurchase = nutrientPurchase * -1;
            nutrientPurchase_txt.setValue(StringUtil.getFormattedMoney(calNutrientPurchase, true), getColorState(calNutrientPurchase));

            int calHireEmployee = hireEmployee * -1;
            hireEmployee_txt.setValue(StringUtil.getFormattedMoney(calHireEmployee, true), getColorState(calHireEmployee));

            int calRackPurchase = rackPurchase * -1;
            rackPurchase_txt.setValue(StringUtil.getFormattedMoney(calRackPurchase, true), getColorState(calRackPurchase));

            int calBoxPurchase = boxPurchase * -1;
            boxPurchase_txt.setValue(StringUtil.getFormattedMoney(calBoxPurchase, true), getColorState(calBoxPurchase));

            // Sale figures keep their sign, so positive sales show green and add to the profit.
            growbedSold_txt.setValue(StringUtil.getFormattedMoney(growbedSold, true), getColorState(growbedSold));
            rackSold_txt.setValue(StringUtil.getFormattedMoney(rackSold, true), getColorState(rackSold));
            boxSold_txt.setValue(StringUtil.getFormattedMoney(boxSold, true), getColorState(boxSold));

            // Example: income 23499, seed purchase 5000 and growbed purchase 3200 with all else
            // zero gives 23499 - 5000 - 3200 = 15299. The sum is plain int arithmetic, so totals
            // past the int range wrap around.
            totalProfit = income + calSeedPurchase + calGrowbedPurchase + calNutrientPurchase + calRackPurchase + calBoxPurchase + calHireEmployee + growbedSold + rackSold + boxSold;
            // Unlike the other rows, profit always uses the highlight color whatever its sign.
            totalProfit_txt.setValue(StringUtil.getFormattedMoney(totalProfit), this.colorHighlight);

            // Repeats the balance text from refreshTranslatedTexts so that calling updateValue
            // alone also refreshes it.
            currentStoreBalance_txt.text = $"Current Store Balance   <color=#CFA612>{{NUMBER}}</color>".translate()
                .Replace("{NUMBER}", StringUtil.getFormattedMoney(currentStoreBalance));
        }

        private Color getColorState(int _value)
        {
            if (_value < 0)
            {
                return colorRed;
            }
            else if (_value > 0)
            {
                return colorGreen;
            }
            else
            {
                return colorNormal;
            }
        }

        /// <summary>
        /// With no callback set, a click only logs a warning and the panel stays open.
        /// </summary>
        private void clickStartNextDay()
        {
            if(onStartNextDay != null)
            {
                onStartNextDay();
            }
            else
            {
                Debug.LogWarning("OnStartNextDay is Null");
            }
        }

        /// <summary>
        /// Replaces any earlier callback; passing null leaves the button only logging the warning.
        /// </summary>
        public void setOnStartNextDay(Action _onStartNextDay)
        {
            onStartNextDay = _onStartNextDay;
        }
    }
}
