/*
 * Keeps one metric transient per date number and lets subclasses add to, replace, read or drop a
 * date's metrics. Adding by key creates the transient for a new date and accumulates values
 * through addMetric.
 */
using System.Collections.Generic;
using Quantum.Core.Data.Transient;
using UnityEngine;

namespace QuantumModules.GameMetric.Scripts
{
	public class GameMetricManager<TMetricTransient, U>
		where U : ITransient, new()
		where TMetricTransient : GameMetricTransient<U>
	{
		private readonly Dictionary<int, TMetricTransient> metricsData = new();
		
		protected virtual void addMetrics(int _dateNumber, string _metricKey, float _value)
		{
			if(!metricsData.ContainsKey(_dateNumber)) {
				metricsData[_dateNumber] = Transient<TransientFactory>.make(typeof(TMetricTransient)) as TMetricTransient;
			}
			metricsData[_dateNumber].setDateNumber(_dateNumber);
			metricsData[_dateNumber].addMetric(_metricKey, _value);
		}

		protected virtual void addMetrics(TMetricTransient _transient)
		{
			int number = _transient.getDateNumber();
			// Replaces any transient already stored for that date instead of merging with it.
			metricsData[number] = _transient;
		}
		
		protected virtual float getSingleDateMetrics(int _dateNumber, string _key)
		{
			if(metricsData.TryGetValue(_dateNumber, out var transient))
			{
				return transient.getMetric(_key);
			}
			// A missing date reads as 0, the same as a missing key.
			return 0;
		}

		protected virtual void removeSingleDateMetrics(int _dateNumber)
		{
			if(metricsData.ContainsKey(_dateNumber))
			{
				metricsData.Remove(_dateNumber);
			}
		}
	}
}
