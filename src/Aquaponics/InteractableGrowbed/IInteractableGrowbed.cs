/*
 * A networked, interactable growbed. It holds transient data and a type id, and has interaction
 * toggles at three levels: growbed, storages and commodities. It also covers slot storages, growth
 * updates, effect percentages, Mirror ownership, sickness and harvest queries, and a last-update
 * time.
 */
using System;
using System.Collections.Generic;
using Aquaponics.Commodity;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;
using Mirror;

namespace Aquaponics.InteractableGrowbed
{
    public interface IInteractableGrowbed : IQuantumNetworkBehaviour
    {
        /// <summary>
        /// Raised with the concrete InteractableGrowbedItem; Action events give subscribers no
        /// sender argument.
        /// </summary>
        event Action<InteractableGrowbedItem> OnGrowbedStartServer;

        void setGrowbedListener(IInteractableGrowbedListener _interactableGrowbedListener);

        void setTransient(ITransient _transient);

        void setIdGrowbed(int _idType);

        /// <summary>
        /// Interaction is toggled separately for the growbed, its storages and its commodities.
        /// </summary>
        void enableInteract();

        void disableInteract();

        void enableInteractStorages();

        void disableInteractStorages();

        void enableInteractCommodities();

        void disableInteractCommodities();

        IInteractableGrowbedStorage getStorageInSlot(int _idSlot);

        float getNormalizedSuccessRate();

        void server_updateGrowthCommodities();

        int getIdGrowbed();
        
        ITransient getTransient();

        List<ICommodityAnalyticsTransient> getCommodityAnalyticsData();

        /// <summary>
        /// Takes the commodity type of the storages wanted, so each type is asked for in its own
        /// call.
        /// </summary>
        List<IInteractableGrowbedStorage> getEmptyStorages(ECommodityType _commodityType);

        float getNutrientPercentageEffect();

        float getSpecialCommodityPercentageEffect();
        
        void cmd_setOwner(NetworkIdentity _netIdentity);

        NetworkIdentity getOwner();

        bool isOwnerExist();

        bool isAnyCommoditySick();
        
        List<InteractableCommodity> getSickCommodities();

        bool isHarvestable();

        /// <summary>
        /// With no arguments, the call passes _initPersistentId = -1 and
        /// ECommodityQualityState.None; these defaults are compiled into each call site.
        /// </summary>
        List<InteractableCommodity> getHarvestableSameTypeCommodities(int _initPersistentId = -1, ECommodityQualityState _initQualityState = ECommodityQualityState.None);

        bool isMovedOnce();

        bool isInteractable();

        IInteractableGrowbedStorage getFishStorage();

        /// <summary>
        /// A float time pair; the interface does not say which clock it follows.
        /// </summary>
        float getLastUpdateTime();

        void setLastUpdateTime(float _time);
    }
}
