/*
 * Tracks customer sales on the server as inventory items and moves the cashier object through each
 * checkout. An NPC sale enters through server_AddSalesTransients, which stores it and makes it the
 * cashier's current sale. A player can then set the payment type with cmd_UpdateSalesPayment, and
 * the server recomputes the amount. When the cashier object reports a submit, a client command
 * runs on the server, computes change, plays a sound and completes the sale; server_triggerAutoPay
 * completes a customer's sale the same way but without the sound. On server start, stored sales
 * are re-added and an unfinished one is restored to the cashier.
 */
using System.Collections.Generic;
using System.Linq;
using Aquaponics.Commodity;
using Aquaponics.Payment;
using Mirror;
using Quantum.Core.Common;
using Quantum.Core.Data.Transient;
using Quantum.Seed.Modules.Inventory;
using Quantum.Seed.Modules.Sound;
using UnityEngine;

namespace Aquaponics.Cashier
{
    public class CashierManager : LocalInventorySystem, IListenerCashierObjectSubmitPayment
    {
        /// <summary>
        /// Holds the sale currently at the counter, and every flow here sets or clears it; it must
        /// be assigned in the inspector because each method uses it directly.
        /// </summary>
        [SerializeField]
        private CashierObject cashierObject;

        /// <summary>
        /// Told after a sale completes on either the player or the automatic path; if it is left
        /// null, the sale still completes but nothing is notified.
        /// </summary>
        private IListenerCashierCompleteSubmit cashierSubmitPaymentListener;
        #region NET_FUNCTIONS
        public override void OnStartServer()
        {
            base.OnStartServer();
            if (Transient<SalesTransient>.isNotEmpty())
            {
                // Each stored sale is re-added to this inventory; any sale not yet completed
                // becomes the cashier's current sale, and if several are unfinished, the last one
                // enumerated wins.
                foreach (var salesTransient in Transient<SalesTransient>.getInstances())
                {
                    SalesTransient transient = ((SalesTransient)salesTransient.Value);
                    add(transient, true);
                    if (!transient.isCompleted())
                    {
                        cashierObject.setTransient(transient);
                    }
                }
            }
        }
        protected override void onStart()
        {
            base.onStart();
            // Registers this manager so that a submit on the cashier object reaches
            // onCashierObjectSubmitPayment.
            cashierObject.setListenerCashierSubmitPayment(this);
        }
        #endregion
        public void setCashierSubmitPaymentListener(IListenerCashierCompleteSubmit _listener)
        {
            cashierSubmitPaymentListener = _listener;
        }
        public void onCashierObjectSubmitPayment()
        {
            cmd_UpdateGivenPayment();
        }
        #region NET_GIVEN_PAYMENT
        /// <summary>
        /// Setting requiresAuthority to false lets any client invoke this, and Mirror runs the body
        /// on the server.
        /// </summary>
        [Command(requiresAuthority = false)]
        private void cmd_UpdateGivenPayment()
        {
            server_UpdateGivenPayment();
        }
        [Server]
        private void server_UpdateGivenPayment()
        {
            SalesTransient transient = cashierObject.getTransient();
            // Ignores a submit when there is no current sale, and ignores a repeated submit on a
            // sale that is already completed.
            if (transient == null || transient.isCompleted())
            {
                return;
            }
            int totalPrices = transient.getTotalPrices();
            // Change is payment minus price; for example, a payment of 150 for prices of 121 gives
            // 29.
            int paymentChange = transient.getTotalPayment() - totalPrices;
            transient.setPaymentChange(paymentChange);

            DDOLSingleton<SoundManager>.getInstance().playOneShot("SFX", "Sounds/SFX/SFX_ChaChingMoney", 1f, true, false);

            //complete payment
            server_completePayment(transient);
        }
        private void server_completePayment(SalesTransient _transient)
        {
            // Completion is set before update so the stored sale carries it, and the cashier is
            // cleared before the listener runs, so the listener sees no current sale.
            _transient.setIsCompleted(true);
            update(_transient, true);
            cashierObject.setTransient(null);
            cashierSubmitPaymentListener?.onCashierCompleteSubmit(_transient);
        }
        #endregion NET_GIVEN_PAYMENT
        #region NPC_TRIGGER_AUTO_PAYMENT
        /// <summary>
        /// Like the player path, this does nothing when the customer has no sale or the sale is
        /// already completed.
        /// </summary>
        public void server_triggerAutoPay(int _customerId)
        {
            // Only the last sale for this customer in getItems order is considered; if that sale
            // is completed, the method returns even when an earlier sale for the same customer is
            // not.
            SalesTransient transient = getItems().OfType<SalesTransient>().ToList().FindLast(t => t.getCustomerId() == _customerId);
            if (transient == null || transient.isCompleted())
            {
                return;
            }
            int totalPrices = transient.getTotalPrices();
            int paymentChange = transient.getTotalPayment() - totalPrices;
            transient.setPaymentChange(paymentChange);
            server_completePayment(transient);
        }
        #endregion NPC_TRIGGER_AUTO_PAYMENT
        public CashierObject getCashierObject() { return cashierObject; }
        #region NPC_FUNCTIONS
        [Server]
        public void server_AddSalesTransients(int _customerId, List<ICommoditySellTransient> _salesCommodities, int _totalPayment, int _paymentType)
        {
            // Creates a new sale, fills it and stores it, then replaces whatever sale the cashier
            // held.
            SalesTransient transient = Transient<SalesTransient>.make(null, true);
            transient.setCustomerId(_customerId);
            foreach (ICommoditySellTransient item in _salesCommodities)
            {
                transient.addSalesItems(item);
            }
            transient.setTotalPayment(_totalPayment);
            transient.setPaymentType(_paymentType);
            transient.setIsCompleted(false);
            add(transient, true);
            cashierObject.setTransient(transient);
        }
        #endregion NPC_FUNCTIONS
        #region PLAYER_FUNCTIONS
        [Command(requiresAuthority = false)]
        public void cmd_UpdateSalesPayment(int _customerId, EPaymentType _paymentType)
        {
            server_UpdateSalesPayment(_customerId, _paymentType);
        }
        [Server]
        private void server_UpdateSalesPayment(int _customerId, EPaymentType _paymentType)
        {
            // A client can send any integer as the enum, so values that are not declared members
            // are dropped here.
            if (!System.Enum.IsDefined(typeof(EPaymentType), _paymentType))
            {
                return;
            }
            SalesTransient transient = getItems().OfType<SalesTransient>().ToList().FindLast(t => t.getCustomerId() == _customerId);
            if (transient == null || transient.isCompleted())
            {
                return;
            }
            // The amount is recomputed from the items on the server, so the client chooses only
            // the type, not the amount.
            int totalPayment = getNpcTotalPayment(transient.getSalesItems(), _paymentType);
            transient.setTotalPayment(totalPayment);
            transient.setPaymentType((int)_paymentType);
            update(transient, true);
            cashierObject.setTransient(transient);
        }
        private int getNpcTotalPayment(List<ICommoditySellTransient> _transient, EPaymentType _paymentType)
        {
            int totalPrices = getTotalPrices(_transient);
            int totalPayment = 0;
            if (_paymentType == EPaymentType.Money)
            {
                // Adding one before rounding up keeps a money payment strictly above the price:
                // prices of 120 give 121 and a payment of 150, while prices of 150 give 151 and a
                // payment of 200.
                int paySackVariance = 1;
                totalPayment = ceilToNearest50(totalPrices + paySackVariance);
            }
            else
            {
                totalPayment = totalPrices;
            }
            return totalPayment;
        }
        int ceilToNearest50(int x)
        {
            // Rounds up to a multiple of 50: 121 / 50 = 2.42, which rounds up to 3, giving 150;
            // exact multiples stay as they are.
            return Mathf.CeilToInt(x / 50f) * 50;
        }
        private int getTotalPrices(List<ICommoditySellTransient> _transient)
        {
            int totalPrices = 0;
            foreach (ICommoditySellTransient value in _transient)
            {
                // Special items count at their sell price times the special multiplier, and other
                // items at their plain price; an empty list totals 0, which a money payment turns
                // into 50.
                bool isSpecialPrice = value.isCommoditySpecial();
                totalPrices += value.getSellPrice() * (isSpecialPrice
                    ? CommodityConstants.SPECIAL_PRICE_MULTIPLIER
                    : 1);
            }
            return totalPrices;
        }
        #endregion PLAYER_FUNCTIONS
        public void setInteractable(bool _interactable)
        {
            cashierObject.setInteractable(_interactable);
        }
    }
}
