/*
 * Storage slot component that exposes its GameObject and can destroy it.
 */
namespace Aquaponics.AquaponicsGrowbed.Storage
{
	using Quantum.Core.Objects;
	using UnityEngine;

	public class AquaponicsStorageObject : MonoObject, IAquaponicsStorageObject
	{
		public GameObject getGameObject() => gameObject;
		public void destroyObject() => Destroy(gameObject);
	}
}
