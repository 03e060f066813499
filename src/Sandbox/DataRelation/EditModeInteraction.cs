/*
 * Shows a mouse-hover prompt for sandbox items and lets the local player enter and leave edit mode
 * on one item at a time, with color change and fish or plant transfer while editing. Input
 * callbacks run on the owning client, return early unless this is the local player, and forward
 * requests to Mirror commands on the server. On the server, edit state lives in three places
 * together: the item's picked-up flag, the item's owner, and the held item kept by
 * ISandboxItemInteraction. The hover raycast stores lastHoveredItem, which the edit-mode click
 * then sends to the server. setMessageComponent must run before hovering, because checkHover
 * writes to message.
 */
using Quantum.Core.Objects;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.FSandbox;
using Quantum.Seed.Modules.FSandbox.InputSystem;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using Mirror;

namespace Sandbox.DataRelation
{
    public class EditModeInteraction : QuantumNetworkBehaviour
    {
        /// <summary>
        /// Assigned only through setMessageComponent; checkHover enables and rewrites it on every
        /// processed mouse move.
        /// </summary>
        private TMP_Text message;

        /// <summary>
        /// Raycast mask for hovering: colliders on other layers are never picked, even if they
        /// belong to an ISandboxItem.
        /// </summary>
        [SerializeField] protected LayerMask itemLayer;

        [Header("Input Actions")] 
        [SerializeField]
        private InputAction changeColorInputAction;
        
        [SerializeField]
        private InputAction transferFishInputAction;
        
        [SerializeField]
        private InputAction transferPlantInputAction;
        
        /// <summary>
        /// Created in Awake because OnEnable subscribes to its actions, and Unity runs Awake before
        /// OnEnable.
        /// </summary>
        private FirstPersonSandboxInputSystem input;
        private ISandboxItemInteraction sandboxItemInteraction;
        private InputAction mousePosition;
        /// <summary>
        /// Cleared on each hover check that gets past the guards, and set only when the raycast
        /// finds an ISandboxItem; onClickEditMode sends it to the server.
        /// </summary>
        private ISandboxItem lastHoveredItem;
        private Camera mainCamera;

        protected override void Awake()
        {
            base.Awake();
            input = new FirstPersonSandboxInputSystem();
            sandboxItemInteraction = GetComponent<ISandboxItemInteraction>();
        }

        protected override void Start()
        {
            base.Start();
            // Cached once; if no camera is tagged main, or Start has not run yet, checkHover does
            // nothing and the prompt keeps its last state.
            mainCamera = Camera.main;
        }

        /// <summary>
        /// Fires on each performed mouse-position event, so hover state is refreshed as the pointer
        /// moves, not every frame.
        /// </summary>
        private void onHover(InputAction.CallbackContext _context)
        {
            Vector2 mousePosition = _context.ReadValue<Vector2>();
            checkHover(mousePosition);
        }

        private void checkHover(Vector2 _mousePosition)
        {
            if (!isLocalPlayer)
            {
                return;
            }

            if (mainCamera == null)
            {
                return;
            }

            // Cleared before the raycast so that a miss, or a hit on a non-item collider, leaves
            // nothing for a later edit-mode click to act on.
            lastHoveredItem = null;

            // Only hits within 20 world units of the camera count; anything farther is treated as
            // a miss and hides the prompt.
            if (Physics.Raycast(mainCamera.ScreenPointToRay(_mousePosition), out RaycastHit _hit, 20f, itemLayer))
            {
                // Searches parents so that a collider on a child object still resolves to the item
                // that owns it.
                ISandboxItem hitItem = _hit.collider.GetComponentInParent<ISandboxItem>();
                if (hitItem == null)
                {
                    message.enabled = false;
                    return;
                }

                lastHoveredItem = hitItem;
                uint itemNetId = hitItem.getNetIdentity().netId;
                
                NetworkIdentity heldItemIdentity = sandboxItemInteraction.getHeldItemIdentity();
                // While this player edits one item, hovering any other item shows only this
                // refusal; hovering the held item itself falls through to the owner prompt below.
                if (heldItemIdentity != null && heldItemIdentity.netId != itemNetId)
                {
                    message.SetText(Seed.Lang.translate("Cannot edit this item. Leave edit mode first."));
                    message.enabled = true;
                    return;
                }

                if (hitItem.isPickedUp())
                {
                    // Ownership is decided by comparing the owner's netId with this player's
                    // netId, so the edit-key prompt appears only to the editing player.
                    if (hitItem.getOwner().netId == netId)
                    {
                        message.SetText(Seed.Lang.translate("Press B to change color.\nPress M to transfer plant to box.\nPress N to transfer fish to box.\nPress V to leave edit mode."));
                        message.enabled = true;
                        return;
                    }
                    
                    message.SetText(Seed.Lang.translate("This item is being edited by another player."));
                    message.enabled = true;
                    return;
                }
                
                message.SetText(Seed.Lang.translate("Press V to enter edit mode."));
                message.enabled = true;
                return;
            }

            message.enabled = false;
        }

        /// <summary>
        /// Sends only the item under the pointer at the last mouse move; the server decides whether
        /// the click means enter or leave.
        /// </summary>
        private void onClickEditMode(InputAction.CallbackContext _context)
        {
            if (!isLocalPlayer)
            {
                return;
            }

            if (lastHoveredItem == null)
            {
                return;
            }

            cmdOnClickEditMode(lastHoveredItem.getNetIdentity());
        }

        /// <summary>
        /// Toggles edit mode on the server. Example: a player holding item 7 clicks item 7 and
        /// leaves edit mode; clicking item 9 while holding 7 reaches server_enterEditMode, which
        /// stops because an item is already held; clicking any item picked up by someone else is
        /// ignored.
        /// </summary>
        [Command]
        private void cmdOnClickEditMode(NetworkIdentity _item)
        {
            if (_item == null)
            {
                return;
            }
            
            NetworkIdentity heldItemIdentity = sandboxItemInteraction.getHeldItemIdentity();
            if (heldItemIdentity != null && heldItemIdentity.netId == _item.netId)
            {
                server_leaveEditMode();
                return;
            }

            bool isPickedUp = _item.GetComponent<ISandboxItem>().isPickedUp();
            if (isPickedUp)
            {
                return; 
            }

            server_enterEditMode(_item);
        }

        /// <summary>
        /// Repeats the checks on the server so that two requests cannot both claim an item; on
        /// success it sets the picked-up flag, the owner and the held item, the state that the
        /// hover prompts and leave logic read.
        /// </summary>
        [Server]
        private void server_enterEditMode(NetworkIdentity _networkIdentity)
        {
            NetworkIdentity heldItemIdentity = sandboxItemInteraction.getHeldItemIdentity();
            // Uses Unity's object-to-bool conversion, which is true only when a live
            // NetworkIdentity is held.
            if (heldItemIdentity)
            {
                return;
            }

            ISandboxItem item = _networkIdentity.GetComponent<ISandboxItem>();
            if (item == null)
            {
                return;
            }

            if (item.isPickedUp())
            {
                return;
            }

            item.server_setPickedUp(true);
            item.server_setOwner(netIdentity);
            sandboxItemInteraction.server_setHeldItem(item);
        }

        /// <summary>
        /// Undoes the three settings made by server_enterEditMode, working from the server-side
        /// held item rather than from any id sent by the client.
        /// </summary>
        [Server]
        private void server_leaveEditMode()
        {
            ISandboxItem item = sandboxItemInteraction.getHeldItem();
            if (item == null)
            {
                return;
            }

            item.server_setPickedUp(false);
            item.server_setOwner(null);
            sandboxItemInteraction.server_setHeldItem(null);
        }

        private void onChangeColorInputAction(InputAction.CallbackContext _context)
        {
            if (!isLocalPlayer)
            {
                return;
            }

            cmdChangeColor();
        }

        /// <summary>
        /// The color is chosen once on the server and passed to the RPC, so every client applies
        /// the same value.
        /// </summary>
        [Command(requiresAuthority = false)]
        private void cmdChangeColor()
        {
            NetworkIdentity heldItemIdentity = sandboxItemInteraction.getHeldItemIdentity();
            if (heldItemIdentity == null)
            {
                return;
            }

            // Each RGB channel is uniform in 0 to 1, and alpha takes the three-argument
            // constructor's default of 1.
            Color color = new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f));
            rpcChangeColor(heldItemIdentity, color);
        }

        /// <summary>
        /// Runs on every client; reading renderer.material gives this renderer its own material
        /// instance, so the tint does not spread to other objects that share the material.
        /// </summary>
        [ClientRpc]
        private void rpcChangeColor(NetworkIdentity _itemNetIdentity, Color _color)
        {
            Renderer renderer = _itemNetIdentity.GetComponentInChildren<Renderer>();
            Material material = renderer.material;
            material.color = _color;
            renderer.material = material;
        }

        private void onClickTransferFish(InputAction.CallbackContext _context)
        {
            if (!isLocalPlayer)
            {
                return;
            }

            cmdTransferFish();
        }
        
        /// <summary>
        /// Acts only on the item this player holds and only if it has a DeployableItem;
        /// GrowbedDeployer sets that component's transfer actions when it spawns growbeds.
        /// </summary>
        [Command]
        private void cmdTransferFish()
        {
            NetworkIdentity item = sandboxItemInteraction.getHeldItemIdentity();
            if (item == null)
            {
                return;
            }

            DeployableItem deployableItem = item.GetComponent<DeployableItem>();
            if (deployableItem == null)
            {
                return;
            }

            deployableItem.server_transferFish();
        }
        
        private void onClickTransferPlant(InputAction.CallbackContext _context)
        {
            if (!isLocalPlayer)
            {
                return;
            }

            cmdTransferPlant();
        }
        
        /// <summary>
        /// Same flow as cmdTransferFish, calling the plant transfer on the held item's
        /// DeployableItem.
        /// </summary>
        [Command]
        private void cmdTransferPlant()
        {
            NetworkIdentity item = sandboxItemInteraction.getHeldItemIdentity();
            if (item == null)
            {
                return;
            }

            DeployableItem deployableItem = item.GetComponent<DeployableItem>();
            if (deployableItem == null)
            {
                return;
            }

            deployableItem.server_transferPlant();
        }

        /// <summary>
        /// Called by Main when the local player starts; the text starts hidden until a hover shows
        /// a prompt.
        /// </summary>
        public void setMessageComponent(TMP_Text _message)
        {
            message = _message;
            message.enabled = false;
        }

        /// <summary>
        /// Subscribes each callback and then enables its action; the three serialized actions take
        /// their bindings from the inspector, not from input.
        /// </summary>
        private void OnEnable()
        {
            enableMousePosition();
            enableEnterEditMode();
            enableChangeColorInputAction();
            enableTransferFishInputAction();
            enableTransferPlantInputAction();
        }

        private void enableMousePosition()
        {
            input.Mouse.MousePosition.performed += onHover;
            input.Mouse.MousePosition.Enable(); 
        }
        
        private void enableEnterEditMode()
        {
            input.Item.EnterEditMode.performed += onClickEditMode;
            input.Item.EnterEditMode.Enable(); 
        }
        
        private void enableChangeColorInputAction()
        {
            changeColorInputAction.performed += onChangeColorInputAction;
            changeColorInputAction.Enable();
        }

        private void enableTransferFishInputAction()
        {
            transferFishInputAction.performed += onClickTransferFish;
            transferFishInputAction.Enable();
        }

        private void enableTransferPlantInputAction()
        {
            transferPlantInputAction.performed += onClickTransferPlant;
            transferPlantInputAction.Enable();
        }

        /// <summary>
        /// Mirrors OnEnable so that a disabled component neither receives callbacks nor leaves its
        /// actions enabled.
        /// </summary>
        private void OnDisable()
        {
            disableMousePosition();
            disableEnterEditMode();
            disableChangeColorInputAction();
            disableTransferFishInputAction();
            disableTransferPlantInputAction();
        }

        private void disableMousePosition()
        {
            input.Mouse.MousePosition.performed -= onHover;
            input.Mouse.MousePosition.Disable(); 
        }
        
        private void disableEnterEditMode()
        {
            input.Item.EnterEditMode.performed -= onClickEditMode;
            input.Item.EnterEditMode.Disable(); 
        }
        
        private void disableChangeColorInputAction()
        {
            changeColorInputAction.performed -= onChangeColorInputAction;
            changeColorInputAction.Disable();
        }

        private void disableTransferFishInputAction()
        {
            transferFishInputAction.performed -= onClickTransferFish;
            transferFishInputAction.Disable();
        }

        private void disableTransferPlantInputAction()
        {
            transferPlantInputAction.performed -= onClickTransferPlant;
            transferPlantInputAction.Disable();
        }
    }
}
