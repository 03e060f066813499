/*
 * Nutrient container as a network behaviour, with an owner, a sell storage, transient data and a
 * moving flag; OnTransientChanged is a settable delegate, so assigning it with = replaces any
 * earlier handlers.
 */
using Aquaponics.Npc;
using Aquaponics.StorageSell;
using Mirror;
using Quantum;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;
using System;

namespace Nutrient
{
    public interface INutrientObject : IQuantumNetworkBehaviour
    {
        Action<ITransient, INutrientObject> OnTransientChanged { get; set; }
        /// <summary>
        /// [Command] is the Mirror attribute for calls a client sends to the server; this one
        /// passes the new owner's NetworkIdentity.
        /// </summary>
        [Command]
        void cmdSetOwner(NetworkIdentity networkIdentity);
        NutrientSellStorage getNutrientStorage();
        NetworkIdentity getOwner();
        NutrientTransient getTransient();
        bool isMoving();
        bool isOwnerExist();
        void setColliderEnabled(bool v);
        void setMoving(bool _moving);
    }
}
