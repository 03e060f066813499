/*
 * Empty metric record type; every stored field and behaviour comes from its generic base.
 */
using QuantumModules.GameMetric.Scripts;

namespace Hydroponic.DailyReport
{
    public class DailyMetricTransient : GameMetricTransient<DailyMetricTransient>
    {
        
    }
}
