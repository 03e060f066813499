/*
 * Fish storage that registers its container transforms as storage objects on awake. Each deployed
 * fish is wrapped in a new flock unit that is registered with the flock manager. Removing a
 * storage object also unregisters and destroys the flock unit that is its parent.
 */
namespace Aquaponics.AquaponicsGrowbed.Storage
{
	using UnityEngine;
	using System.Collections.Generic;
	using Quantum.Core.Data;
	using Quantum.Core.Objects;
	using Aquaponics.FishFlock;

	public class AquaponicsFishStorage : AquaponicsStorageItem
	{
		[SerializeField] private List<Transform> containers = new List<Transform>();
		[SerializeField] private int maxFishStorage = 24;
		[SerializeField] private FlockManager flockManager;

		protected override void onAwake()
		{
			base.onAwake();
			foreach (var container in containers)
			{
				// Containers without a storage-object component get a plain
				// AquaponicsStorageObject added, so each one is tracked.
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

		protected override void remove(IAquaponicsStorageObject _object)
		{
			// The parent is read before base.remove queues the object's destruction, since the
			// flock unit is found through it.
			Transform parentTransform = _object.getGameObject().transform.parent;
			GameObject parent = parentTransform != null ? parentTransform.gameObject : null;

			base.remove(_object);

			// Remove flock data directly
			if (parent != null && parent.TryGetComponent(out FlockUnit flockUnit))
			{
				removeFlockUnit(flockUnit);
			}
		}

		private void removeFlockUnit(FlockUnit _flockUnit)
		{
			flockManager.removeUnit(_flockUnit);
			Destroy(_flockUnit.gameObject);
		}

		public override void deploy(GameObject _object)
		{
			base.deploy(_object);
			if (flockManager is IFlockManager manager)
			{
				IFlockUnit flockUnit = Instantiate(manager.getFlockUnitPrefab().GameObject, flockManager.transform.position, Quaternion.identity, transform).GetComponent<IFlockUnit>();
				Transform parent = _object.transform;
				// With worldPositionStays false the fish keeps its local values under the new
				// unit; it is then zeroed and turned -270° about Y inside it.
				parent.SetParent(flockUnit.GameObject.transform, false);
				parent.localPosition = Vector3.zero;
				parent.localRotation = Quaternion.Euler(0f, -270f, 0f);
				manager.addUnit(flockUnit);
			}
		}

		public override EGrowbedStorageType getStorageType() => EGrowbedStorageType.Fish;

		/// <summary>
		/// Reports the configured maximum, not the number of tracked objects.
		/// </summary>
		public override int getCountContainer() => maxFishStorage;
	}
}
