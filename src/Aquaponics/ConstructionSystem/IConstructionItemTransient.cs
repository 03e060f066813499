/*
 * Construction state: position, rotation, added steps and attached part keys. It can be asked
 * whether all steps are done and whether a given part key is attached or allowed.
 */
using UnityEngine;
using Quantum.Core.Data;
using Quantum.Core.Data.Transient;

namespace Aquaponics.ConstructionSystem
{
    public interface IConstructionItemTransient : ITransient
    {
        void setPosition(Vector3 _position);

        Vector3 getPosition();

        void setRotation(Quaternion _rotation);

        Quaternion getRotation();

        void addStep(IConstructionStepTransient _stepTransient);

        void addPart(int _partKey);

        bool isAllStepCompleted();

        bool isPartAttached(int _partKey);

        bool isAllowedToAttach(int _partKey);
    }
}
