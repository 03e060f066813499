/*
 * Network behaviour that, on the first client connection, feeds every existing Box transient into
 * the sibling BoxInventory so each one gets a spawned view. It also exposes that inventory to
 * other code. getBox returns the inventory's first item as a Box, and deployBox forwards to the
 * inventory's command.
 */
using System.Linq;
using Mirror;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.Inventory;
using UnityEngine;

namespace Sandbox.DataRelation.Boxes
{
    public class BoxManager : QuantumNetworkBehaviour
    {
        //############################################################################
        //Inventories
        //############################################################################
        BoxInventory inventory;
        /// <summary>
        /// This server-side flag is set before the emptiness check, so a first run that finds no
        /// boxes still counts, and later connections never retry.
        /// </summary>
        bool boxesInitialized;
        
        //############################################################################
        //Unity Callbacks
        //############################################################################
        protected override void Awake()
        {
            base.Awake();
            // Awake fetches the inventory from the same GameObject, so a BoxInventory must sit
            // beside BoxManager.
            inventory = GetComponent<BoxInventory>();
        }

        public override void OnStartClient()
        {
            base.OnStartClient();
            // Each client that connects asks the server to register the existing boxes; the server does so only once.
            cmdInitBox();
        }

        [Command(requiresAuthority = false)]
        private void cmdInitBox()
        {
            server_initBox();
        }
        
        [Server]
        private void server_initBox()
        {
            if (boxesInitialized)
                return;
            boxesInitialized = true;
            if (!Transient<Box>.isNotEmpty())
                return;
            
            var _testCase = Transient<Box>.getInstances();
            // Each existing Box is added once, and each add spawns a new InteractableBox.
            foreach (var _kvp in _testCase)
            {
                inventory.add(_kvp.Value);
            }
        }
        
        //############################################################################
        //Interface
        //############################################################################
        public IInventorySystem getInventory()
        {
            return inventory;
        }

        public Box getBox()
        {
            // Returns null when the inventory is empty or its first item is not a Box.
            return inventory.getItems().FirstOrDefault() as Box;
        }

        public void deployBox()
        {
            inventory.cmdDeployBox();
        }
    }
}
