/*
 * Component carrying the integer key that ties a scene part to its construction step;
 * getGameObject exposes the part's object.
 */
using UnityEngine;

namespace Aquaponics.ConstructionSystem {
	public class ConstructionPart : Quantum.Core.Objects.MonoObject, IConstructionPart {
		
		#region Fields
		/// <summary>
		/// Zero until setPartKey runs; the inventory assigns keys starting at 1.
		/// </summary>
		private int partKey; 
		#endregion
		
		
		
		#region IConstructionPart implementation
		public void setPartKey(int _partKey) {
			partKey = _partKey;
		}
		
		public int getPartKey() {
			return partKey;
		}
		#endregion
	

		
		#region IConstructionPart implementation
		public GameObject getGameObject() {
			return gameObject;
		}
		#endregion
	}
}
