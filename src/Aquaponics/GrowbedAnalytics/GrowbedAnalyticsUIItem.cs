/*
 * Fills one row of growbed analytics text. It looks up the commodity's name and type by persistent
 * id and translates both. It then substitutes them, with the harvested and deployed counts and the
 * success percentage, into the translated detail template.
 */
using System;
using Aquaponics.Commodity;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.Language;
using TMPro;
using UnityEngine;

namespace Aquaponics.GrowbedAnalytics
{
    class GrowbedAnalyticsUIItem : MonoObject
    {
        [SerializeField] private DatabaseCommodity databaseCommodity;
        [SerializeField] private TextMeshProUGUI detail_txt;
        
        public void setData(ICommodityAnalyticsTransient _analyticsTransient)
        {
            var persistentId = _analyticsTransient.getPersistentId();
            var commodityName = databaseCommodity.getCommodityName(persistentId).translate();
            var commodityType = databaseCommodity.getCommodityType(persistentId).ToString().translate();
            
            var countHarvestable = _analyticsTransient.getCountHarvestable();
            var countDeployed = _analyticsTransient.getCountDeployed();
            // Multiplying by 1.0F forces float division, so 3 harvestable of 4 deployed gives 0.75
            // rather than 0. A deployed count of zero produces infinity or NaN instead of an
            // exception.
            var successRate = countHarvestable * 1.0F / countDeployed;
            
            var tooltip = LangKey.GROWBED_ANALYTICS_DETAIL.translate();
            tooltip = tooltip.Replace("{TYPE}", commodityType);
            tooltip = tooltip.Replace("{NAME}", commodityName);
            tooltip = tooltip.Replace("{N_SUCCESS}", countHarvestable.ToString());
            tooltip = tooltip.Replace("{N_TOTAL}", countDeployed.ToString());
            // The ratio is scaled to percent and formatted with no decimals, so 0.756 becomes
            // "76".
            tooltip = tooltip.Replace("{SUCCESS_RATE}", (successRate * 100).ToString("F0"));
            
            detail_txt.SetText(tooltip);
        }
    }
}
