/*
 * A carryable box in the networked scene. It exposes its transient data with change listeners, its
 * sell storages, its commodities and capacity, a moving flag, and ownership held as a Mirror
 * NetworkIdentity.
 */
using Aquaponics.Commodity;
using Aquaponics.InteractableSystem;
using Aquaponics.Box.Data;
using Aquaponics.StorageSell;
using Mirror;
using Quantum.Core.Data.Transient;
using Quantum.Seed.Modules.Inventory.Data;
using UnityEngine;
using System.Collections.Generic;

namespace Aquaponics.Box
{
    public interface IBoxObject
    {
        GameObject getGameObject();

        Transform getTransform();

        void setColliderEnabled(bool _value);

        BoxTransient getTransient();

        /// <summary>
        /// A listener added here is taken out through removeListenerBoxTransientChanged with the
        /// same object.
        /// </summary>
        void addListenerBoxTransientChanged(IListenerBoxTransientChanged _listener);

        ISellStorage[] getSellStorages();

        ISellStorage getSellStorageByType(EStorageSellType _storageType);

        ISellStorage getSellStorageWithMostObject();

        bool isMoving();
        
        void setMoving(bool _moving);

        bool isOwnerExist();

        NetworkIdentity getOwner();

        void cmdSetOwner(NetworkIdentity _getLocalPlayer);

        void removeListenerBoxTransientChanged(IListenerBoxTransientChanged _listener);

        void setSpecialMark(bool _value);

        EBoxType getBoxType();

        int getCommodityCount();

        int getId();

        List<ITransient> getCommodities();

        /// <summary>
        /// Capacity is asked for per ECommodityType, so one box can report different limits for
        /// different commodity types.
        /// </summary>
        int getMaxStorageCount(ECommodityType _commodityType);

        ECommodityType getCommodityType();

        string getKey();
    }
}
