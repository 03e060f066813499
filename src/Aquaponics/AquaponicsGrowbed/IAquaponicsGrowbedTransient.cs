/*
 * Growbed state data that extends ITransient with a type id, a deployed flag and placement. It has
 * two .NET EventHandler events whose subscribers receive the sender plus a float or bool payload.
 */
using Aquaponics.Commodity;
using Quantum.Core.Data;
using Quantum.Core.Data.Transient;
using System;
using UnityEngine;

namespace Aquaponics.AquaponicsGrowbed
{
    public interface IAquaponicsGrowbedTransient : ITransient
    {
        event EventHandler<float> OnCommoditiesOnMediaGrowth;

        event EventHandler<bool> OnUpdateMaintenanceStatus;

        int getTypeId();

        bool isDeployed();

        Vector3 getPosition();

        Quaternion getRotation();
    }
}
