/*
 * Spawns each player object through the base manager, then moves it to the position and rotation
 * from GetStartPosition, keeping the base placement when that returns null.
 */
using Quantum.Seed.Modules.Multiplayer;
using UnityEngine;

namespace Aquaponics.Multiplayer
{
	public class NetworkManager : BasicQuantumNetworkManager
	{
		public override void Update()
		{
			base.Update();
		}

		protected override GameObject createPlayerGameObject()
		{
			GameObject val = base.createPlayerGameObject();
			Transform val2 = ((BasicQuantumNetworkManager)this).GetStartPosition();
			if ((Object)(object)val2 != (Object)null)
			{
				val.transform.position = val2.position;
				val.transform.rotation = val2.rotation;
			}
			return val;
		}
	}
}
