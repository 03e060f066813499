/*
 * Calls a callback once for each index from 0 to _dataCount - 1 inside a coroutine, waits for the
 * end of the frame after every maxLoad calls, and then calls _onComplete.
 */
using System.Collections;
using Quantum.Seed.Facades;
using UnityEngine;

namespace QuantumModules.BatchLoads
{
	public class BasicBatchLoad
	{
		private readonly int maxLoad;
		public BasicBatchLoad(int _maxLoad = 10) {
			this.maxLoad = _maxLoad;
		}

		public void load(int _dataCount, System.Action<int> _onLoad, System.Action _onComplete = null) {
			_ = Seed.MonoProcess.StartCoroutine(loadInBatch(_dataCount, _onLoad, _onComplete));
        }

        private IEnumerator loadInBatch(int _dataCount, System.Action<int> _onLoad, System.Action _onComplete) {
			int currentLoad = 0;
			for(int i = 0; i < _dataCount; i++) {
				_onLoad.Invoke(i);
				currentLoad++;
				// With 25 items and maxLoad 10, this runs 10, then 10, then 5 calls across three
				// frames.
				if(currentLoad >= maxLoad) {
					yield return new WaitForEndOfFrame();
					currentLoad = 0;
				}
			}
			_onComplete?.Invoke();
        }
	}
}
