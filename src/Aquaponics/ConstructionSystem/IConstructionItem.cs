/*
 * A networked buildable object. It holds construction data and persistent steps and checks which
 * parts are attached. It reports clone-part deployment and completion through Action callbacks and
 * a listener.
 */
using System;
using System.Collections.Generic;
using Aquaponics.Commodity;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;
using UnityEngine;

namespace Aquaponics.ConstructionSystem
{
    public interface IConstructionItem : IQuantumNetworkBehaviour
    {
        int getPersistentId();

        IConstructionItemTransient getData();

        List<ConstructionStepPersistent> getSteps();

        bool isPartAttached(IConstructionPart _constructionPart);

        /// <summary>
        /// setData accepts any ITransient, whereas server_setData requires
        /// IConstructionItemTransient, the type getData returns.
        /// </summary>
        void server_setData(IConstructionItemTransient _data);

        /// <summary>
        /// Takes an int part key, the same value IConstructionPart exposes through getPartKey.
        /// </summary>
        void rpcDestroyDeployedPartToAttach(int _partKey);

        void setData(ITransient _data);

        void setActionOnClonePartDeployed(Action<IConstructionItem, IConstructionPart> _actionOnClonePartDeployed);

        GameObject getSilhouetteObject();

        void setActionOnCompleted(Action<IConstructionItem> _actionOnCompleted);

        void setConstructionItemListener(IConstructionItemListener _listener);
    }
}
