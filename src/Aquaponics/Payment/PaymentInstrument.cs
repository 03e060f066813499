/*
 * A clickable payment object that carries a payment type and an outline. Each click is forwarded
 * to one static listener shared by every instance. The owner is stored for others to read.
 */
using Aquaponics.InteractableSystem;
using QuickOutlineExtensions;
using UnityEngine;
using UE = UnityEngine;

namespace Aquaponics.Payment
{
    public class PaymentInstrument : Quantum.Core.Objects.MonoObject, IClickable, IPaymentInstrument
    {
        #region PUBLIC_VARIABLES
        /// <summary>
        /// Static, so assigning it replaces the listener for every instance; while it is null,
        /// clicks are ignored.
        /// </summary>
        public static IPaymentInstrumentClickedListener listener;
        #endregion PUBLIC_VARIABLES

        #region PRIVATE_VARIABLES
        [SerializeField]
        private EPaymentType paymentType;
        [SerializeField]
        private Outline outline;
        private IPaymentOwner paymentOwner;
        #endregion PRIVATE_VARIABLES

        #region METHODS
        protected override void onAwake()
        {
            base.onAwake();
            // The outline is configured and turned on as soon as the object wakes.
            outline.setupWithDefaultOutlineConfig();
            enableOutline(true);
        }
        public void onClick(EInteractionType _interactionType)
        {
            listener?.onPaymentInstrumentClicked(this);
        }
        public void enableOutline(bool _enable)
        {
            outline.enabled = _enable;
        }
        public EPaymentType getPaymentType() { return paymentType; }
        public UE.GameObject getGameObject()
        {
            return gameObject;
        }
        public void setOwner(IPaymentOwner _owner)
        {
            paymentOwner = _owner;
        }
        public IPaymentOwner getPaymentOwner()
        {
            return paymentOwner;
        }
        #endregion METHODS
    }
}
