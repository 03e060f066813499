/*
 * Plant storage that on awake registers each container transform as a storage object, adding a
 * plain AquaponicsStorageObject where none exists. Its container count is the base count of
 * tracked objects.
 */
namespace Aquaponics.AquaponicsGrowbed.Storage
{
	using Quantum.Core.Data;
	using Quantum.Core.Objects;
	using System.Collections.Generic;
	using UnityEngine;

	public class AquaponicsPlantStorage : AquaponicsStorageItem
	{
		[SerializeField] private List<Transform> containers;

		protected override void onAwake()
		{
			base.onAwake();
			foreach (var container in containers)
			{
				if (!container.TryGetComponent(out IAquaponicsStorageObject storageObject))
				{
					var obj = container.gameObject.AddComponent<AquaponicsStorageObject>();
					add(obj);
				}
				else
				{
					add(storageObject);
				}
			}
		}

		public override EGrowbedStorageType getStorageType() => EGrowbedStorageType.Plant;
	}
}
