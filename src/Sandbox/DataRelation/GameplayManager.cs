/*
 * Debug input for a client: pressing 1 or 2 asks the server to build a growbed from persistent ID
 * 1 or 2 and add it to the glass house inventory.
 */
using Mirror;
using Quantum.Core.Objects;
using Sandbox.DataRelation.Data;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Sandbox.DataRelation
{
	public class GameplayManager : QuantumNetworkBehaviour
	{
		[SerializeField]
		private GlassHouseInventory glassHouseInventory;

		[SerializeField]
		private GrowbedDatabase growbedDatabase;

		public override async void OnStartClient()
		{
			base.OnStartClient();
		}

		[Command]
		public void cmdDeployGrowbed(int _persistentId)
		{
			// debug deploy from persistent id
			Growbed _growbed = growbedDatabase.createTransient<Growbed>(_persistentId);
			glassHouseInventory.add(_growbed);
		}

		[Command]
		public void cmdAddFish(int _growbedId)
		{
			Fish _fish = Fish.make();
		}

		[ClientCallback]
		private void Update()
		{
			// This returns early unless the instance is running as a client.
			if (!isClient)
			{
				return;
			}

			if (Keyboard.current.digit1Key.wasPressedThisFrame)
			{
				cmdDeployGrowbed(1);
			}

			if (Keyboard.current.digit2Key.wasPressedThisFrame)
			{
				cmdDeployGrowbed(2);
			}
		}
	}
}
