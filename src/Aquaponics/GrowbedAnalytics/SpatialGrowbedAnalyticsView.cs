/*
 * A canvas view, hidden on start, that builds a multi-line text summary of a growbed's success
 * rate and effectiveness values from translated templates. The LangKey class below holds English
 * template text with {...} placeholders. Views in this namespace translate these templates and
 * fill the placeholders with Replace.
 */
using Quantum.Core.View;
using Quantum.Seed.Modules.Language;
using TMPro;
using UnityEngine;

namespace Aquaponics.GrowbedAnalytics
{
    public class SpatialGrowbedAnalyticsView : CanvasView
    {
        [SerializeField] private TextMeshProUGUI info_txt;

        protected override void onStart()
        {
            base.onStart();
            hide();
        }

        public void updateSuccessRate(float _normalizedRate, float _nutrientEffectiveness, float _specialEffectiveness)
        {
            // Only the rate is scaled: 0.756 becomes "76". The two effectiveness values are
            // printed as given, with one decimal, for example 12.34 becomes "12.3".
            var normalizedRate = (_normalizedRate * 100).ToString("F0");
            var nutrientEffectiveness = _nutrientEffectiveness.ToString("F1");
            var specialBonus = _specialEffectiveness.ToString("F1");

            var info = LangKey.GROWBED_ANALYTICS.translate() + "\n";
            info += "+ " + LangKey.SUCCESS_RATE_N.translate().Replace("{NUM}", normalizedRate) + "\n";
            // This line has its placeholder replaced with empty text and serves as a heading. The
            // two following lines, indented by three spaces, carry the values.
            info += "+ " + LangKey.NUTRIENT_EFFECTIVENESS_N.translate().Replace("{NUM}", "") + "\n";
            info += "   + " + LangKey.INFECTED_PLANT_REDUCTION.translate().Replace("{NUM}", nutrientEffectiveness) + "\n";
            info += "   + " + LangKey.SPECIAL_COMMODITY_CHANCE_INCREASE.translate().Replace("{NUM}", specialBonus) + "\n";
            info += LangKey.CLICK_FOR_MORE_INFORMATION.translate();
            
            info_txt.SetText(info);
        }
    }

    /// <summary>
    /// Template strings whose {NUM}, {TYPE}, {NAME}, {N_SUCCESS}, {N_TOTAL} and {SUCCESS_RATE}
    /// tokens must match the Replace calls in this namespace exactly.
    /// </summary>
    class LangKey
    {
        internal const string NUTRIENT_EFFECTIVENESS_N = "Nutrients effectiveness: {NUM}%";
        internal const string SUCCESS_RATE_N = "Success Rate: {NUM}%";
        internal const string CLICK_FOR_MORE_INFORMATION = "(Press F for more information)";
        internal const string GROWBED_ANALYTICS = "Growbed Analytics";
        internal const string COMMODITY_HISTORY = "Commodity History";
        internal const string GROWBED_ANALYTICS_DETAIL = "[{TYPE}] {NAME} (Success: {N_SUCCESS}, Total: {N_TOTAL}, Success Rate: {SUCCESS_RATE}%)";
        internal const string OK = "OK";
        internal const string GROWBED_ANALYTICS_IS_EMPTY = "You have not planted any commodities in this growbed yet.";
        internal const string INFECTED_PLANT_REDUCTION = "Infected plants reduction: {NUM}%";
        internal const string SPECIAL_COMMODITY_CHANCE_INCREASE = "Special commodity chance increase: {NUM}%";
    }
}
