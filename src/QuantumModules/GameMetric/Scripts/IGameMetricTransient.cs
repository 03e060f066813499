/*
 * ITransient contract holding float metrics keyed by string, plus an int date number. Metrics can
 * be added, read, removed one by one or cleared together.
 */
using Quantum.Core.Data.Transient;

namespace QuantumModules.GameMetric.Scripts
{
    public interface IGameMetricTransient : ITransient
    {
        void setDateNumber(int _dateNumber);
        void addMetric(string _metricKey, float _value);
        float getMetric(string _metricKey);
        void removeMetric(string _metricKey);
        void clearMetrics();
    }
}
