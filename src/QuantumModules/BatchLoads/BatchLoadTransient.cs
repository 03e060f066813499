/*
 * Feeds each value of a transient dictionary to a callback inside a coroutine, at most maxLoad per
 * frame, and then calls _onComplete. It works like BasicBatchLoad, but over values instead of
 * indices.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Quantum.Core.Data.Transient;
using Quantum.Seed.Facades;
using UnityEngine;

namespace QuantumModules.BatchLoads
{
	public class BatchLoadTransient
	{
		private readonly int maxLoad;
		public BatchLoadTransient(int _maxLoad = 10) {
			this.maxLoad = _maxLoad;
		}

		public void loadTransients(Dictionary<int, ITransient> _transients, System.Action<ITransient> _onLoad, System.Action _onComplete = null)
        {
            _ = Seed.MonoProcess.StartCoroutine(loadTransientsInBatch(_transients, _onLoad, _onComplete));
        }

		private IEnumerator loadTransientsInBatch(Dictionary<int, ITransient> _transients, System.Action<ITransient> _onLoad, System.Action _onComplete)
		{
			int currentLoad = 0;
			// Copying the values to a list lets callbacks change the dictionary without breaking
			// the loop. The order follows dictionary enumeration, not key order.
			var list = _transients.Values.ToList();

			foreach(ITransient transient in list) {
				_onLoad.Invoke(transient);
				currentLoad++;
				if(currentLoad >= maxLoad) {
					yield return new WaitForEndOfFrame();
					currentLoad = 0;
				}
			}
			_onComplete?.Invoke();
		}
	}
}
