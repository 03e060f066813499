/*
 * A networked NPC (Mirror) that reads its state from server-assigned transient data and drives
 * movement, animation and carried equipment through its character. Every getter returns a neutral
 * default while no transient is set. Server move requests go to NpcMovement with this object as
 * the arrival target, and arrival is passed on to the caller's listener with this NPC. Movement
 * runs only on the server; clients get equipment changes through rpcUpdateEquipment. Carried
 * equipment with a payment instrument is given this NPC as its owner.
 */
using System;
using System.Collections.Generic;
using Aquaponics.Character;
using Aquaponics.Commodity;
using Aquaponics.Npc.Data;
using Aquaponics.Payment;
using Aquaponics.Queue;
using Mirror;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;
using UnityEngine;

namespace Aquaponics.Npc
{
    public class OnlineNpc : QuantumNetworkBehaviour, IOnlineNpc, INpcReachDestination, IQueueObject, IPaymentOwner
    {
        [SerializeField] NpcMovement npcMovement = null;
        private IOnlineNpcReachDestination onlineNpcReachDestination; 
        private ICharacter character = null;
        /// <summary>
        /// Stored as the interface type; getTransient casts it back to NpcTransient for the
        /// getters.
        /// </summary>
        private ITransient transient = null;

        private NpcTransient getTransient()
        {
            return (NpcTransient)transient;
        }

        [Server]
        public void setTransient(NpcTransient _transient)
        {
            this.transient = _transient;
        }
        
        private void onTransientChanged(ITransient _oldData, ITransient _newData)
        {

        }

        public ENpcState getCurrentState()
        {
            // Without transient data the state is None, the max checks are false, the bought-item
            // list is empty, the id is 0 and the equipment is null.
            if (getTransient() == null)
            {
                return ENpcState.None;
            }
            
            return getTransient().getNpcState();
        }

        public bool isShoppingItemMax()
        {
            if (getTransient() == null)
            {
                return false;
            }
            
            return getTransient().isShoppingMax();
        }

        public bool isVisitRackMax()
        {
            if (getTransient() == null)
            {
                return false;
            }
            
            return getTransient().isVisitRackMax();
        }

        public List<ICommoditySellTransient> getBuyedShopItems()
        {
            if (getTransient() == null)
            {
                return new List<ICommoditySellTransient>();
            }
            
            return getTransient().getBuyedShopItems();
        }

        public List<int> getItemPersistentIdAlreadyBuyed()
        {
            // Collects the persistent ids of bought items without duplicates, in first-bought
            // order; buying items with ids 4, 7, 4 gives [4, 7].
            var alreadyBuyIps = new List<int>();
            if(getTransient() != null)
            {
                foreach (var itemShop in getTransient().getBuyedShopItems())
                {
                    var ips = itemShop.getPersistentId();
                    if (alreadyBuyIps.Contains(ips) == false)
                    {
                        alreadyBuyIps.Add(ips);
                    }
                }
            }
            return alreadyBuyIps;
        }

        public int getId()
        {
            if (getTransient() == null)
            {
                return 0;
            }
            
            return getTransient().getId();
        }
        
        /// <summary>
        /// The queue id is the same as the NPC id, so a queue sees 0 while no transient is set.
        /// </summary>
        public int getQueueObjectId()
        {
            return getId();
        }

        public IEquipmentTransient getEquipmentTransient()
        {
            if (getTransient() == null)
            {
                return null;
            }
            
            return getTransient().getEquipment();
        }

        protected override void onAwake()
        {
            base.onAwake();
            this.character = GetComponentInChildren<ICharacter>();
            // The character is found in the children and handed to movement, so movement can
            // report the agent's speed to the character's animation.
            this.npcMovement.setCharacter(this.character);
            syncDirection = SyncDirection.ServerToClient;
        }

        protected override void onStart()
        {
            base.onStart();

            bool isServer = this.isServer;
            // Only the server's copy enables the NavMeshAgent, so clients never path on their own
            // and only show the synced transform.
            this.npcMovement.setMovementEnabled(isServer);
            
            // Applies whatever equipment the transient holds at start; with none, any carried
            // object is cleared.
            updateCarryingEquipment(getEquipmentTransient());
        }

        [ClientRpc]
        public void rpcUpdateEquipment(ITransient _equipmentTransient)
        {
            updateCarryingEquipment(_equipmentTransient);
        }
        
        private void updateCarryingEquipment(ITransient _equipmentTransient)
        {
            if (_equipmentTransient != null)
            {
                carryingEquipment((IEquipmentTransient)_equipmentTransient);
            }
            else
            {
                resetCarryingEquipment();
            }
        }
        
        [Server]
        public void server_moveNpc(Vector3 _destination, IOnlineNpcReachDestination _npcReachDestination, Quaternion? _targetRotation = null)
        {
            // The listener must be stored before setDestination, because setDestination can report
            // arrival synchronously when no NavMesh point is found.
            this.onlineNpcReachDestination = _npcReachDestination;
            // This NPC is passed as the arrival target, so NpcMovement calls onNpcReachDestination
            // here, which forwards to the stored listener.
            this.npcMovement.setDestination(_destination, this, _targetRotation);
        }

        public bool isMoving()
        {
            return this.npcMovement.isMoving();
        }

        public void onNpcReachDestination()
        {
            this.onlineNpcReachDestination?.OnOnlineNpcReachDestination(this);
        }

        public ICharacter getCharacter()
        {
            return this.character;
        }

        public void carryingEquipment(IEquipmentTransient _equipment)
        {
            this.character.carryingEquipment(_equipment, true);
            // Looks in the object the character now carries for a payment instrument and gives it
            // this NPC as owner, so a payment made with it can be traced back to this NPC.
            var instrument = getCurrentCarryingEquipment().GetComponentInChildren<IPaymentInstrument>();
            if (instrument != null)
            {
                instrument.setOwner(this);
            }
        }

        public void playGetCommodityAnimation()
        {
            this.character.playAnimation(EAnimationParameter.TakeObjectOtherHand);
        }

        public void playShakingHeadNoAnimation()
        {
            this.character.playAnimation(EAnimationParameter.ShakingHeadNo);
        }

        public void playSadAnimationState()
        {
            this.character.playAnimation(EAnimationParameter.Sad);
        }

        public void resetCarryingEquipment()
        {
            this.character.resetCarrying();
        }

        public GameObject getCurrentCarryingEquipment()
        {
            return this.character.getCarryingEquipment();
        }
        
        public void server_teleportNpc(Vector3 _position, Quaternion _rotation)
        {
            // Without a movement component the transform is moved directly; with one, the agent is
            // warped so its NavMesh position matches the new spot.
            if (this.npcMovement == null)
            {
                transform.position = _position;
            }
            else
            {
                this.npcMovement.teleport(_position);
            }
            
            // The rotation is set in both cases, since Warp changes only the position.
            transform.rotation = _rotation;
        }
    }
}
