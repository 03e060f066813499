/*
 * Keeps per-day counters for farm activity, such as purchases, sales, customers and income, on top
 * of the generic metric manager. A lazily created singleton loads any saved DailyMetricTransient
 * records into the base when it is constructed. Each add method stores its value under the clock's
 * current day and a key built from an EnumDailyReport value. Each get method reads back that same
 * day-and-key pair. Only commodity sales and income also raise OnTodayMetricsUpdated.
 */
using System.Linq;
using Aquaponics.Clock;
using Quantum.Core.Data.Transient;
using QuantumModules.GameMetric.Scripts;

namespace Hydroponic.DailyReport
{
    public class DailyReportManager : GameMetricManager<DailyMetricTransient, DailyMetricTransient>
    {
        /// <summary>
        /// Shared instance. destroyInstance clears it, so the next getInstance builds a fresh
        /// manager that reloads the saved records.
        /// </summary>
        private static DailyReportManager __instance;
        
        public static DailyReportManager getInstance()
        {
            if (!isInstanceExists())
            {
                __instance = new DailyReportManager();
            }

            return __instance;
        }

        public static bool isInstanceExists()
        {
            return __instance != null;
        }

        public static void destroyInstance()
        {
            __instance = null;
        }

        /// <summary>
        /// Starts as an empty lambda, so Invoke works when nothing has subscribed. Handlers receive
        /// the amount just added, not the day's total.
        /// </summary>
        public System.Action<EnumDailyReport,int> OnTodayMetricsUpdated = (_enum,_value) => { };
        
        /// <summary>
        /// Private, so instances come only from getInstance. Saved records are replayed only when
        /// the transient store holds any; otherwise the manager starts empty.
        /// </summary>
        private DailyReportManager()
        {
            if (DailyMetricTransient.isNotEmpty())
            {
                loadDailyMetrics();
            }
        }

        private void loadDailyMetrics()
        {
            // ToList copies the values first, so the loop walks a snapshot rather than the live
            // collection while addMetrics runs.
            foreach (DailyMetricTransient _metricTransient in Transient<DailyMetricTransient>.getInstances().Values.ToList())
            {
                addMetrics(_metricTransient);
            }
        }

        /// <summary>
        /// Metrics are keyed by this day number. Anything added after the clock moves to a new day
        /// lands under that new day, and the get methods no longer see the earlier day's values.
        /// </summary>
        private int getCurrentDay()
        {
            return ClockManager.getInstance().getUnitValue(EClockUnitType.Day);
        }

        /// <summary>
        /// Example: on clock day 3, addIncomeToday(50) becomes addMetrics(3, the toStringLower key
        /// of INCOME, 50). An add method and a get method meet only if they use the same enum
        /// value.
        /// </summary>
        private void addTodayMetric(EnumDailyReport _enumDailyReport, int _value)
        {
            addMetrics(getCurrentDay(),_enumDailyReport.toStringLower(), _value);
        }
        
        #region ADDTODAY
        public void addRackPurchaseToday(int _value)
        {
            addTodayMetric(EnumDailyReport.RACK_PURCHASE, _value);
        }

        public void addRackSellToday(int _value)
        {
            addTodayMetric(EnumDailyReport.RACK_SELL,_value);
        }
        
        public void addSeedPurchaseToday(int _value)
        {
            addTodayMetric(EnumDailyReport.SEED_PURCHASE,_value);
        }

        public void addNutrientPurchaseToday(int _value)
        {
            addTodayMetric(EnumDailyReport.NUTRIENT_PURCHASE,_value);
        }
        
        public void addTotalCustomerToday(int _value)
        {
            addTodayMetric(EnumDailyReport.TOTAL_CUSTOMER,_value);
        }
        
        public void addPlantSoldToday(int _value)
        {
            // Plant sales are stored under VEGETABLES_SOLD, and getPlantSoldToday reads the same
            // key.
            addTodayMetric(EnumDailyReport.VEGETABLES_SOLD,_value);
        }
        
        public void addFishSoldToday(int _value)
        {
            addTodayMetric(EnumDailyReport.FISH_SOLD,_value);
        }
        
        public void addCommoditySoldToday(int _value)
        {
            addTodayMetric(EnumDailyReport.COMMODITY_SOLD,_value);
            // Raised only after addTodayMetric has returned, with the amount of this one call.
            OnTodayMetricsUpdated.Invoke(EnumDailyReport.COMMODITY_SOLD,_value);
        }

        /// <summary>
        /// Income is one of only two metrics that notify OnTodayMetricsUpdated.
        /// </summary>
        public void addIncomeToday(int _value)
        {
            addTodayMetric(EnumDailyReport.INCOME,_value);
            OnTodayMetricsUpdated.Invoke(EnumDailyReport.INCOME,_value);
        }

        public void addGrowbedPurchaseToday(int _value)
        {
            addTodayMetric(EnumDailyReport.GROWBED_PURCHASE,_value);
        }

        public void addGrowbedSellToday(int _value)
        {
            addTodayMetric(EnumDailyReport.GROWBED_SELL,_value);
        }
        
        public void addHireEmployeeToday(int _value)
        {
            addTodayMetric(EnumDailyReport.HIRE_EMPLOYEE,_value);
        }
        
        public void addBoxSellToday(int _value)
        {
            addTodayMetric(EnumDailyReport.BOX_SELL,_value);
        }
        
        public void addBoxPurchaseToday(int _value)
        {
            addTodayMetric(EnumDailyReport.BOX_PURCHASE,_value);
        }
        
        #endregion
        
        #region GETTODAY

        /// <summary>
        /// Shared by every get method below. It reads only the current day, never a running total
        /// across days, and casts the base result to int.
        /// </summary>
        private int getTodayMetric(EnumDailyReport _enumDailyReport)
        {
            return (int)getSingleDateMetrics(getCurrentDay(), _enumDailyReport.toStringLower());
        }
        
        public int getSeedPurchaseToday()
        {
            return getTodayMetric(EnumDailyReport.SEED_PURCHASE);
        }

        public int getTotalCustomerToday()
        {
            return getTodayMetric(EnumDailyReport.TOTAL_CUSTOMER);
        }

        public int getPlantSoldToday()
        {
            return getTodayMetric(EnumDailyReport.VEGETABLES_SOLD);
        }

        public int getFishSoldToday()
        {
            return getTodayMetric(EnumDailyReport.FISH_SOLD);
        }

        public int getCommoditySoldToday()
        {
            return getTodayMetric(EnumDailyReport.COMMODITY_SOLD);
        }
        
        public int getIncomeToday()
        {
            return getTodayMetric(EnumDailyReport.INCOME);
        }

        public int getGrowbedPurchaseToday()
        {
            return getTodayMetric(EnumDailyReport.GROWBED_PURCHASE);
        }

        public int getNutrientPurchaseToday()
        {
            return getTodayMetric(EnumDailyReport.NUTRIENT_PURCHASE);
        }

        public int getRackPurchaseToday()
        {
            return getTodayMetric(EnumDailyReport.RACK_PURCHASE);
        }

        /// <summary>
        /// Box, growbed and rack each have separate purchase and sell keys, which are read
        /// independently.
        /// </summary>
        public int getBoxPurchaseToday()
        {
            return getTodayMetric(EnumDailyReport.BOX_PURCHASE);
        }

        public int getBoxSellToday()
        {
            return getTodayMetric(EnumDailyReport.BOX_SELL);
        }

        public int getGrowbedSellToday()
        {
            return getTodayMetric(EnumDailyReport.GROWBED_SELL);
        }

        public int getRackSellToday()
        {
            return getTodayMetric(EnumDailyReport.RACK_SELL);
        }

        public int getHireEmployeeToday()
        {
            return getTodayMetric(EnumDailyReport.HIRE_EMPLOYEE);
        }
        #endregion
    }
}
