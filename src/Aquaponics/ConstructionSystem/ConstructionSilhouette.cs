/*
 * Component that remembers which construction item it belongs to and hands out its own GameObject.
 * The item reference stays null until setConstructionItem is called.
 */
using UnityEngine;

namespace Aquaponics.ConstructionSystem {
	public class ConstructionSilhouette : Quantum.Core.Objects.MonoObject, IConstructionSilhouette {
        
		
		#region Fields
		private IConstructionItem constructionItem; 
		private MeshFilter meshFilter;
		#endregion



		#region IConstructionSilhouette implementation
		public GameObject getGameObject() {
			return gameObject;
		}
		
		public void setConstructionItem(IConstructionItem _constructionItem) {
			constructionItem = _constructionItem;
		}
		
		public IConstructionItem getConstructionItem() {
			return constructionItem;
		}
		#endregion
	}
}
