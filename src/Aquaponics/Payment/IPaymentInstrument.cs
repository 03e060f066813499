/*
 * A payment object with an outline toggle, a settable owner and its EPaymentType.
 */
using UnityEngine;

namespace Aquaponics.Payment
{
    public interface IPaymentInstrument
    {
        void enableOutline(bool _enable);
        
        GameObject getGameObject();

        IPaymentOwner getPaymentOwner();

        EPaymentType getPaymentType();

        void setOwner(IPaymentOwner _owner);
    }
}
