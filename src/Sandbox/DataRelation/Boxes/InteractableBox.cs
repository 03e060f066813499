/*
 * Networked view that shows a Box's fish count, plant count and id in three text fields. The
 * server sends the data both through a hooked SyncVar and through a ClientRpc. Both paths end in
 * onDataUpdated, which redraws the texts.
 */
using Mirror;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;
using TMPro;
using UnityEngine;

namespace Sandbox.DataRelation.Boxes
{
    public class InteractableBox : QuantumNetworkBehaviour
    {
        [SyncVar(hook = nameof(onDataUpdated))]
        private ITransient data;


        [SerializeField]
        private TMP_Text titleText;

        [SerializeField]
        private TMP_Text fishText;

        [SerializeField]
        private TMP_Text plantText;
        

        [Server]
        public void server_setData(ITransient _data)
        {
            Debug.Log("InteractableBox setData: " + _data.toMultiplayerJson());
            data = _data;
            rpcUpdateData(_data);
        }

        [ClientRpc]
        private void rpcUpdateData(ITransient _data)
        {
            // The RPC path has no previous value, so null is passed as the old data.
            onDataUpdated(null, _data);
        }
        
        public Box getData()
        {
            return data as Box;
        }
        
        private void onDataUpdated(ITransient _oldData, ITransient _newData)
        {
            Debug.Log("onDataUpdated");
            Debug.Log(_oldData?.toMultiplayerJson());
            Debug.Log(_newData?.toMultiplayerJson());
            
            // This is a direct cast, so data that is not a Box throws here.
            var _box = (Box)_newData;
            
            fishText.text = "Fish: " + _box.getFish().Count;
            plantText.text = "Plants: " + _box.getPlants().Count;
            titleText.text = "BOX | ID: " + _box.getId();
            
            // Storing the box here lets getData return it on clients reached through the RPC path.
            data = _box;
        }
    }
}
