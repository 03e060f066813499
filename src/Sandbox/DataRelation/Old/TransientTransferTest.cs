/*
 * Sends a Fish transient through a Mirror SyncVar. If no fish exists, the server creates one, and
 * every two seconds it gives the fish a random color and reassigns data through
 * changeInstanceReference. The SyncVar hook copies the fish's color onto this object's renderer
 * material, so the color follows each update.
 */
using System;
using System.Collections;
using Mirror;
using Newtonsoft.Json.Linq;
using Quantum.Core.Objects;
using Sandbox.DataRelation.Data;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Sandbox.DataRelation.Old
{
    [RequireComponent(typeof(NetworkIdentity))]
    public class TransientTransferTest : QuantumNetworkBehaviour
    {
        private Renderer meshRenderer;
        /// <summary>
        /// Mirror calls onDataUpdated when the synced value changes, passing both the old and the
        /// new transient.
        /// </summary>
        [SyncVar(hook = nameof(onDataUpdated))] private Quantum.Core.Data.Transient.ITransient data;
        public static Func<Quantum.Core.Data.Transient.ITransient, Quantum.Core.Data.Transient.ITransient> updateAction;

        protected override void Awake()
        {
            base.Awake();
            meshRenderer = GetComponent<Renderer>();
        }

        public Quantum.Core.Data.Transient.ITransient getData()
        {
            return data;
        }
        
        public override void OnStartServer()
        {
            base.OnStartServer();

            if (isServer)
            {
                if(data == null)
                {
                    data = Fish.make();
                }
                
                // The coroutine is started only on the server, so color changes come only from
                // there.
                StartCoroutine(randomizeColor());
            }
        }

        private IEnumerator randomizeColor()
        {
            while (true)
            {
                // The loop runs until the coroutine or the object stops, waiting two seconds
                // between colors.
                yield return new WaitForSeconds(2f);
                
                ((Fish) data).setColor(Random.ColorHSV());
                
                Debug.Log($"color: {((Fish) data).getColor()}");
                
                // A SyncVar detects changes only when the field is assigned, so changing the
                // fish's color without this reassignment would not be sent.
                data = data.changeInstanceReference();
            }
        }

        private void onDataUpdated(Quantum.Core.Data.Transient.ITransient _oldData, Quantum.Core.Data.Transient.ITransient _newData)
        {
            // Reading material gives this renderer its own material instance, so the new color
            // does not affect other objects that share the material.
            var _material = meshRenderer.material;
            _material.color = ((Fish) _newData).getColor();
            meshRenderer.material = _material;
        }
    }
}
