/*
 * Shows a growbed's ID, code, fish count and plant count on three text labels, and moves this
 * object to the growbed's position on each client. The server stores the growbed in a synced field
 * and also pushes it to clients through an RPC. Both routes end in onDataUpdated, which keeps a
 * local copy and redraws. Transfer callbacks are set from outside on the server, and the
 * server_transfer methods call them with this item as the argument.
 */
using System;
using Mirror;
using Quantum.Core.Data.Transient;
using Sandbox.DataRelation.Data;
using TMPro;
using UnityEngine;

namespace Sandbox.DataRelation
{
	public class DeployableItem : Mirror.NetworkBehaviour
	{
		[SyncVar(hook = nameof(onDataUpdated))]
		private ITransient data;

		[SerializeField]
		private TMP_Text titleText;

		[SerializeField]
		private TMP_Text fishText;

		[SerializeField]
		private TMP_Text plantText;

		private Action<DeployableItem> transferFishAction;
		private Action<DeployableItem> transferPlantAction;

		public override void OnStartClient()
		{
			base.OnStartClient();

			// updateText reads the growbed's fields without its own null check, so the redraw runs
			// only once a growbed is present.
			if (getData() != null)
			{
				refreshDisplay();
			}
		}

		private void onDataUpdated(ITransient _oldData, ITransient _newData)
		{
			Debug.Log("onDataUpdated");
			Debug.Log(_oldData?.toJsonString());
			Debug.Log(_newData?.toJsonString());

			// A null value is ignored, so the display keeps showing the last growbed it received.
			if (_newData != null)
			{
				// sync the new data to the local
				data = _newData;
				refreshDisplay();
			}
		}

		[Server]
		public void server_setTransferFishAction(Action<DeployableItem> _transferFishAction)
		{
			transferFishAction = _transferFishAction;
		}

		[Server]
		public void server_setTransferPlantAction(Action<DeployableItem> _transferPlantAction)
		{
			transferPlantAction = _transferPlantAction;
		}

		[Server]
		public void server_transferFish()
		{
			// This does nothing when no fish action has been set.
			transferFishAction?.Invoke(this);
		}

		[Server]
		public void server_transferPlant()
		{
			transferPlantAction?.Invoke(this);
		}

		[Server]
		public void server_setData(Growbed _data)
		{
			data = _data;
			// The RPC calls the same hook on clients with no old value, so they receive the
			// growbed and redraw through one path.
			rpcUpdateData(_data);
		}

		[ClientRpc]
		private void rpcUpdateData(ITransient _data)
		{
			onDataUpdated(null, _data);
		}

		private void refreshDisplay()
		{
			updateText();
			updatePosition();
		}

		public Growbed getData()
		{
			// This is a direct cast: null stays null, and any value that is not a Growbed throws
			// InvalidCastException.
			return (Growbed)data;
		}

		private void updateText()
		{
			titleText.text = "ID: " + getData().getId() + " | Code: " + getData().getRandomCode();
			fishText.text = "Fish:" + getData().getFish().Count;
			plantText.text = "Plants:" + getData().getPlants().Count;
		}

		private void updatePosition()
		{
			if (getData() != null)
			{
				transform.position = getData().getPosition();
			}
		}
	}
}
