/*
 * Stores per-date float metrics on a transient and maps them to and from its attributes: the date
 * goes under date_number, and each metric goes under metric_ plus its key. toJson writes these
 * attributes before the base serialises, and mutateDataAfterLoad rebuilds the dictionary from them
 * after loading.
 */
using System.Collections.Generic;
using Quantum.Core.Data;
using Quantum.Core.Data.Transient;
using Newtonsoft.Json.Linq;

namespace QuantumModules.GameMetric.Scripts
{
	public class GameMetricTransient<T> : Transient<T>, IGameMetricTransient where T : ITransient, new()
	{
		protected const string DATE_NUMBER = "date_number";
		protected const string METRIC_PREFIX = "metric_";

		public override void mutateDataAfterLoad(ITransient _transient, JObject _data)
		{
			base.mutateDataAfterLoad(_transient, _data);
			IGameMetricTransient this_ = (IGameMetricTransient)_transient;
			if(this_ == null)
				return;
			
			this_.setDateNumber(this_.getAttribute<int>(DATE_NUMBER));
			// Clearing first matters because addMetric adds to existing values, so a reload would
			// otherwise double every metric.
			this_.clearMetrics();
			
			foreach (KeyValuePair<string, JToken> data in this_.getAttributes())
			{
				if(data.Key.StartsWith(METRIC_PREFIX))
				{
					// For example, an attribute metric_coins holding 5 becomes the metric coins
					// with value 5.
					string key = data.Key.Remove(0, METRIC_PREFIX.Length);
					float value = data.Value.ToObject<float>();
					this_.addMetric(key, value);
				}
			}
		}

		public override JObject toJson()
		{
			this.setAttribute(DATE_NUMBER, dateNumber);
			foreach (KeyValuePair<string,float> metric in metrics)
			{
				this.setAttribute(METRIC_PREFIX + metric.Key, metric.Value);
			}
			
			return base.toJson();
		}
		protected readonly Dictionary<string, float> metrics = new();
		protected int dateNumber;

		public void setDateNumber(int _dateNumber)
		{
			this.dateNumber = _dateNumber;
		}

		public int getDateNumber()
		{
			return this.dateNumber;
		}

		public void addMetric(string _metricKey, float _value)
		{
			// Values accumulate: adding 3 and then 2 under one key stores 5, and a missing key
			// starts from 0.
			var currentValue = metrics.GetValueOrDefault(_metricKey);
			metrics[_metricKey] = currentValue + _value;
		}

		public float getMetric(string _metricKey)
		{
			return metrics.GetValueOrDefault(_metricKey);
		}

		public void removeMetric(string _metricKey)
		{
			metrics.Remove(_metricKey);
		}

		public void clearMetrics()
		{
			metrics.Clear();
		}
	}
}
