/*
 * A scene object that holds one listener and exposes its transform, focus distance, active state,
 * collider toggle and outline settings.
 */
using UnityEngine;

namespace Aquaponics.InteractableSystem
{
    public interface IInteractableObject
    {
        void setInteractableObjectListener(IInteractableObjectListener _listener);

        Transform getTransform();

        void setFocusDistance(float _distance);

        void setActive(bool _active);

        bool isActive();
        
        void enableCollider(bool _value);

        void setOutlineComponent(Outline _outline);

        void setForceShowOutline(bool _value);
    }
}
