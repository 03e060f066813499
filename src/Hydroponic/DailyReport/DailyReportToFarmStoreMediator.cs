/*
 * Fills the daily report view from the clock, the player's money and the day's report totals,
 * shows it, and advances the clock one day when the player confirms. showDailyReport adds the
 * OpenGlobalConfirmation player state, gives the view goToNextDay as its button callback, pushes
 * each figure through setValue, plays a completion sound and only then shows the view. goToNextDay
 * undoes these steps in reverse: it hides the view, removes the same player state, and then skips
 * the clock ahead a day.
 */
using Quantum.Core.View;
using Quantum.Seed.Facades;
using UnityEngine;
using Quantum.Seed.Modules.Sound;
using Quantum.Core.Common;
using Quantum.Core.Objects;
using Aquaponics.Player;
using Aquaponics.Clock;

namespace Hydroponic.DailyReport
{
    /// <summary>
    /// Needs dailyReportView assigned in the inspector, since both public and callback paths go
    /// straight through it.
    /// </summary>
    public class DailyReportToFarmStoreMediator : MonoObject
    {
        [Header("UI Reference")]
        [SerializeField] DailyReportView dailyReportView;

        /// <summary>
        /// Every setValue call has to come before show, because show renders from the values
        /// already stored in the view. Total profit is not passed here; the view derives it from
        /// the other figures.
        /// </summary>
        public void showDailyReport()
        {
            DDOLSingleton<PlayerStateManager>.getInstance().addActiveState(EPlayerState.OpenGlobalConfirmation);
            // The view assigns rather than adds the callback, so opening the report again does not
            // stack extra goToNextDay calls.
            dailyReportView.setOnStartNextDay(goToNextDay);
            dailyReportView.setValue(EnumDailyReport.CURRENT_DAY, getCurrentDay());
            dailyReportView.setValue(EnumDailyReport.CURRENT_STORE_BALANCE, getCurrentMoney());
            dailyReportView.setValue(EnumDailyReport.TOTAL_CUSTOMER, getTotalCustomerToday());
            dailyReportView.setValue(EnumDailyReport.VEGETABLES_SOLD, getVegetablesSoldToday());
            dailyReportView.setValue(EnumDailyReport.FISH_SOLD, getFishSoldToday());
            dailyReportView.setValue(EnumDailyReport.INCOME, getIncomeToday());
            dailyReportView.setValue(EnumDailyReport.SEED_PURCHASE, getSeedPurchaseToday());
            dailyReportView.setValue(EnumDailyReport.GROWBED_PURCHASE, getGrowbedPurchaseToday());
            dailyReportView.setValue(EnumDailyReport.NUTRIENT_PURCHASE, getNutrientPurchaseToday());
            dailyReportView.setValue(EnumDailyReport.HIRE_EMPLOYEE, getHireEmployeeToday());
            dailyReportView.setValue(EnumDailyReport.RACK_PURCHASE, getRackPurchaseToday());
            dailyReportView.setValue(EnumDailyReport.BOX_PURCHASE, getBoxPurchaseToday());
            dailyReportView.setValue(EnumDailyReport.GROWBED_SELL, getGrowbedSellToday());
            dailyReportView.setValue(EnumDailyReport.RACK_SELL, getRackSellToday());
            dailyReportView.setValue(EnumDailyReport.BOX_SELL, getBoxSellToday());

            DDOLSingleton<SoundManager>.getInstance().playOneShot("SFX", "Sounds/SFX/ObjectiveComplete", 1f, true, false);
            dailyReportView.show();
        }

        /// <summary>
        /// Reached only through the view's Start Next Day button; the day is advanced last, after
        /// the panel is hidden and the player state cleared.
        /// </summary>
        private void goToNextDay()
        {
            dailyReportView.hide();
            DDOLSingleton<PlayerStateManager>.getInstance().removeActiveState(EPlayerState.OpenGlobalConfirmation);
            ClockManager.getInstance().skipNextUnit(EClockUnitType.Day);
        }

        /// <summary>
        /// Read when the report opens, before goToNextDay advances the clock, so it is the day
        /// being reported.
        /// </summary>
        private int getCurrentDay()
        {
            return ClockManager.getInstance().getUnitValue(EClockUnitType.Day);
        }

        private int getCurrentMoney()
        {
            return Seed.Player.toHFS().getMoney();
        }

        /// <summary>
        /// Each remaining getter forwards one DailyReportManager total unchanged; any sign flipping
        /// for display happens in the view.
        /// </summary>
        private int getTotalCustomerToday()
        {
            return DailyReportManager.getInstance().getTotalCustomerToday();
        }

        private int getVegetablesSoldToday()
        {
            return DailyReportManager.getInstance().getPlantSoldToday();
        }

        private int getFishSoldToday()
        {
            return DailyReportManager.getInstance().getFishSoldToday();
        }

        private int getIncomeToday()
        {
            return DailyReportManager.getInstance().getIncomeToday();
        }

        private int getSeedPurchaseToday()
        {
            return DailyReportManager.getInstance().getSeedPurchaseToday();
        }

        private int getGrowbedPurchaseToday()
        {
            return DailyReportManager.getInstance().getGrowbedPurchaseToday();
        }

        private int getNutrientPurchaseToday()
        {
            return DailyReportManager.getInstance().getNutrientPurchaseToday();
        }

        private int getRackPurchaseToday()
        {
            return DailyReportManager.getInstance().getRackPurchaseToday();
        }

        private int getBoxPurchaseToday()
        {
            return DailyReportManager.getInstance().getBoxPurchaseToday();
        }

        private int getGrowbedSellToday()
        {
            return DailyReportManager.getInstance().getGrowbedSellToday();
        }

        private int getRackSellToday()
        {
            return DailyReportManager.getInstance().getRackSellToday();
        }

        private int getBoxSellToday()
        {
            return DailyReportManager.getInstance().getBoxSellToday();
        }

        private int getHireEmployeeToday()
        {
            return DailyReportManager.getInstance().getHireEmployeeToday();
        }
    }
}
