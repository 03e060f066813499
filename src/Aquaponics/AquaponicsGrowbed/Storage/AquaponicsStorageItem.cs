/*
 * Base for growbed storages, holding the list of storage objects that subclasses fill with add.
 * Removing an object takes it out of the list and destroys it. Subclasses extend remove and
 * deploy.
 */
namespace Aquaponics.AquaponicsGrowbed.Storage
{
	using Quantum.Core.Data;
	using Quantum.Core.Objects;
	using System.Collections.Generic;
	using UnityEngine;

	public abstract class AquaponicsStorageItem : MonoObject, IAquaponicsStorageItem
	{
		private List<IAquaponicsStorageObject> storageObjects = new List<IAquaponicsStorageObject>();

		public abstract EGrowbedStorageType getStorageType();

		public void add(IAquaponicsStorageObject _object) => storageObjects.Add(_object);
		public virtual void deploy(GameObject _gameObject){}

		protected virtual void remove(IAquaponicsStorageObject _object)
		{
			if (storageObjects.Exists(t => t == _object))
			{
				storageObjects.Remove(_object);
			}

			_object.destroyObject();
		}

		public void removeAll()
		{
			// Goes from the end because each remove call shrinks the list, so the earlier indices
			// stay valid.
			for (int i = storageObjects.Count - 1; i >= 0; i--)
			{
				remove(storageObjects[i]);
			}

			storageObjects.Clear();
		}

		public virtual List<IAquaponicsStorageObject> getStorageObjects() => storageObjects;

		public virtual int getCountContainer() => storageObjects.Count;
	}
}
