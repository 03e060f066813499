/*
 * Loads the growbed database when the server starts. Each client binds deploy, update and remove
 * input actions and asks the server to add every existing growbed to the inventory. Each input
 * sends a command that any client may call. Deploy picks a random stored growbed, places it at a
 * random spot, gives it five fish and five plants, and adds it. Update and remove pick a random
 * item, give it a new code, and then update or remove it. The transfer methods move the first fish
 * or plant of a deployed item into the box kept by BoxManager.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Aquaponics.Sandbox.InputSystem;
using Mirror;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;
using Sandbox.DataRelation.Boxes;
using Sandbox.DataRelation.Data;
using UnityEngine;
using UnityEngine.InputSystem;
using Random = UnityEngine.Random;

namespace Sandbox.DataRelation
{
	public class GlassHouseManager : QuantumNetworkBehaviour
	{
		[SerializeField]
		private GrowbedDatabase growbedDatabase;

		[SerializeField]
		private RandomAreaPicker randomAreaPicker;

		[SerializeField]
		private BoxManager boxManager;

		private GlassHouseInventory glassHouseInventory;

		private ItemInputSystem input;

		public override async void OnStartServer()
		{
			base.OnStartServer();
			glassHouseInventory = GetComponent<GlassHouseInventory>();
			await load();
		}

		public override void OnStartClient()
		{
			base.OnStartClient();
			input = new ItemInputSystem();
			input.Item.DeployRandomItem.performed += onClickDeployRandomItem;
			input.Item.UpdateRandomItem.performed += onClickUpdateRandomItem;
			input.Item.RemoveRandomItem.performed += onClickRemoveRandomItem;
			input.Item.Enable();
			// The request is sent by each client on start, and requiresAuthority false lets any
			// client call it.
			cmdInitSaveData();
		}

		public async Task load()
		{
			await growbedDatabase.load();
		}

		[Command(requiresAuthority = false)]
		private void cmdInitSaveData()
		{
			server_initSaveData();
		}

		[Server]
		private void server_initSaveData()
		{
			Debug.Log("Growbed.isNotEmpty(): " + Transient<Growbed>.isNotEmpty());
			Debug.Log("Growbed.instances(): " + Transient<Growbed>.getInstances().Count);
			Debug.Log("Growbed.first(): " + Transient<Growbed>.first());

			if (Transient<Growbed>.isNotEmpty())
			{
				// getInstances is keyed by int, and each value is added to the inventory as it
				// stands.
				foreach (KeyValuePair<int, ITransient> pair in Transient<Growbed>.getInstances())
				{
					glassHouseInventory.add(pair.Value);
				}
			}
		}

		private void onClickDeployRandomItem(InputAction.CallbackContext _obj)
		{
			cmdOnClickDeployRandomItem();
			// This runs on the client right after the command is sent, without waiting for the
			// server.
			boxManager.deployBox();
		}

		[Command(requiresAuthority = false)]
		private void cmdOnClickDeployRandomItem()
		{
			List<GrowbedPersistent> growbedPersistents = growbedDatabase.getSerializableObjectPersistents();
			// The int overload of Random.Range excludes the upper bound, so with 3 entries the
			// index is 0, 1 or 2.
			int index = Random.Range(0, growbedPersistents.Count);
			GrowbedPersistent growbedPersistent = growbedPersistents[index];

			// generate random position within go
			Vector3 position = randomAreaPicker.getRandomPosition();

			// Position, code, fish and plants are all set before add, so the inventory receives a
			// complete growbed.
			Growbed growbed = growbedDatabase.createTransient<Growbed>(growbedPersistent.getId());
			growbed.setPosition(position);
			growbed.setRandomCode();

			appendRandomFish(growbed);
			appendRandomPlants(growbed);

			glassHouseInventory.add(growbed);
		}

		private void appendRandomFish(Growbed _growbed)
		{
			int fishCount = 5;
			for (int i = 0; i < fishCount; i++)
			{
				_growbed.addFish(Fish.make());
			}
		}

		private void appendRandomPlants(Growbed _growbed)
		{
			int plantCount = 5;
			for (int i = 0; i < plantCount; i++)
			{
				_growbed.addPlant(Plant.make());
			}
		}

		private void onClickUpdateRandomItem(InputAction.CallbackContext _obj)
		{
			cmdOnClickUpdateRandomItem();
		}

		[Command(requiresAuthority = false)]
		private void cmdOnClickUpdateRandomItem()
		{
			List<ITransient> items = glassHouseInventory.getItems();
			if (items.Count == 0)
			{
				return;
			}

			// Items are cast directly to Growbed, so every item in this inventory must be a
			// growbed.
			Growbed growbed = (Growbed)items[Random.Range(0, items.Count)];
			growbed.setRandomCode();

			glassHouseInventory.update(growbed);
		}

		private void onClickRemoveRandomItem(InputAction.CallbackContext _obj)
		{
			cmdOnClickRemoveRandomItem();
		}

		[Command(requiresAuthority = false)]
		private void cmdOnClickRemoveRandomItem()
		{
			List<ITransient> items = glassHouseInventory.getItems();
			if (items.Count == 0)
			{
				return;
			}

			Growbed growbed = (Growbed)items[Random.Range(0, items.Count)];
			growbed.setRandomCode();

			glassHouseInventory.remove(growbed);
		}

		public GrowbedDatabase getGrowbedDatabase()
		{
			return growbedDatabase;
		}

		[Server]
		public void server_transferFish(DeployableItem _deployableItem)
		{
			// FirstOrDefault gives null when the growbed has no fish, and the list below then
			// holds a single null entry.
			Fish fish = (Fish)_deployableItem.getData().getFish().FirstOrDefault();
			// The growbed is updated in the glass house inventory and the box in the box manager's
			// inventory.
			glassHouseInventory.transferSubItems(_deployableItem.getData(), new List<ITransient>()
			{
				fish
			}, boxManager.getBox(), boxManager.getInventory());
		}

		[Server]
		public void server_transferPlants(DeployableItem _deployableItem)
		{
			// This follows the same path as server_transferFish, using the first plant instead.
			Plant plant = (Plant)_deployableItem.getData().getPlants().FirstOrDefault();
			glassHouseInventory.transferSubItems(_deployableItem.getData(), new List<ITransient>()
			{
				plant
			}, boxManager.getBox(), boxManager.getInventory());
		}
	}
}
