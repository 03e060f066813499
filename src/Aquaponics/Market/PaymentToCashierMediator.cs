/*
 * Runs customer payment at the market cashier. When the player who owns the cashier object clicks
 * an NPC's payment instrument, a command relays a client RPC so every client curve-tweens the card
 * or cash to its target, and the cashier manager records the payment type. When the cashier
 * manager reports a completed submit, the mediator advances the queue, credits money, updates the
 * daily report and event tracker, and then notifies registered listeners.
 * transferCommoditiesIntoCashier moves an NPC's bought items into the cashier. Once hireCashier
 * has set haveCashier, a coroutine drives the same tween and triggers auto-pay with no player
 * input.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Mirror;

using RENNOVIA.UI.Notification;

using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using Quantum.Seed.Modules.ServerRequest.EventTracker;

using UnityEngine;

using Aquaponics.Cashier;
using Aquaponics.Commodity;
using Aquaponics.CurveMover;
using Aquaponics.Npc;
using Aquaponics.Payment;
using Aquaponics.Player;

using Hydroponic.DailyReport;

using Newtonsoft.Json.Linq;

using Quantum.Core.Objects;
using Quantum.Seed.Modules.FSandbox;

namespace Aquaponics.Market
{
    public class PaymentToCashierMediator : QuantumNetworkBehaviour, IPaymentInstrumentClickedListener, IListenerCashierCompleteSubmit
    {
        /// <summary>
        /// Listeners are notified in insertion order at the end of every completed submit, and
        /// addPaymentToCashierListener keeps out duplicates.
        /// </summary>
        private readonly List<IPaymentToCashierListener> paymentToCashierListeners = new List<IPaymentToCashierListener>();
        
        [SerializeField]
        private MarketMain marketMain;
        [SerializeField]
        private CashierManager cashierManager;
        [SerializeField]
        private Transform tweeningNpcDollarTarget;
        /// <summary>
        /// Only hireCashier sets this in the code here. While it is true,
        /// transferCommoditiesIntoCashier starts auto-pay and isInActiveTransaction reports false.
        /// </summary>
        [SerializeField]
        private bool haveCashier = false;
        [SerializeField] 
        private Cashier.CashierMachine.OfflineCashierNpc offlineCashierNpc;
        [SerializeField]
        private Transform playerPositionBehindCashier;

        protected override void onStart()
        {
            base.onStart();
            
            cashierManager.setCashierSubmitPaymentListener(this);
            // This assignment goes through the type name, so it is static, and the most recently
            // started mediator receives every instrument click.
            PaymentInstrument.listener = this;
            
            // Clearing here drops any listener registered before onStart ran.
            paymentToCashierListeners.Clear();
            
            // The offline cashier stays hidden until hireCashier shows it.
            offlineCashierNpc.hide();
        }

        public void setMarketMain(MarketMain _marketMain)
        {
            marketMain = _marketMain;
        }
        
        public void onPaymentInstrumentClicked(IPaymentInstrument _paymentInstrument)
        {
            // Only the local player who owns the cashier object may take payment; everyone else
            // just sees a notification.
            if (isPlayerOnCashier())
            {
                _paymentInstrument.enableOutline(false);
                // The payment owner is treated as the online NPC. Its net identity drives the
                // networked tween and its id keys the sale in the cashier manager.
                IOnlineNpc onlineNpc = _paymentInstrument.getPaymentOwner() as IOnlineNpc;
                cmdTweeningPayment(onlineNpc.getNetIdentity());
                EPaymentType paymentType = _paymentInstrument.getPaymentType();
                cashierManager.cmd_UpdateSalesPayment(onlineNpc.getId(), paymentType);
            }
            else
            {
                string message = "Customer payments can only be processed through the cashier.".translate();
                NotificationView.getInstance().showNotification(message, true, true);
            }
        }
        
        private bool isPlayerOnCashier()
        {
            NetworkIdentity owner = cashierManager.getCashierObject().getOwner();
            return owner != null && owner == Seed.NetworkManager.getLocalPlayer();
        }
        
        /// <summary>
        /// Because requiresAuthority is false, any client can call this, not only the object's
        /// owner; the server only relays the call to all clients.
        /// </summary>
        [Command(requiresAuthority = false)]
        private void cmdTweeningPayment(NetworkIdentity _networkIdentity)
        {
            rpcTweeningPayment(_networkIdentity);
        }

        [ClientRpc]
        private void rpcTweeningPayment(NetworkIdentity _networkIdentity)
        {
            // Each of these early returns ends the tween silently on that client when the NPC, its
            // carried equipment or the payment instrument cannot be found.
            IOnlineNpc onlineNpc = _networkIdentity.GetComponent<IOnlineNpc>();
            if (onlineNpc == null)
            {
                return;
            }
            
            GameObject carryingEquipmentObject = onlineNpc.getCurrentCarryingEquipment();
            if (carryingEquipmentObject == null)
            {
                return;
            }
            
            IPaymentInstrument paymentInstrument = carryingEquipmentObject.GetComponentInChildren<IPaymentInstrument>();
            if (paymentInstrument == null)
            {
                return;
            }
            
            GameObject _paymentObject = paymentInstrument.getGameObject();
            Transform paymentTransform = _paymentObject.transform;
            
            EPaymentType paymenType = paymentInstrument.getPaymentType();
            
            // A credit card flies to the card machine's card transform, and cash flies to
            // tweeningNpcDollarTarget. Any other type, such as None, gets no tween, and the NPC's
            // equipment is not removed here.
            if (paymenType == EPaymentType.CreditCard)
            {
                Cashier.CreditCardMachine.CreditCardView _creditCardMachine = cashierManager.getCashierObject().getCreditCardMachine();
                Transform creditCardMachine = _creditCardMachine.getCreditCard();
                // On arrival each client destroys its own copy of the payment object; the
                // equipment removal that follows acts only on the server.
                ObjectCurveMover.curveMovement(paymentTransform, creditCardMachine, 0.5f, 0.4f, () =>
                    {
                        _creditCardMachine.toggleVisibilityCard(true);
                        Destroy(_paymentObject);
                        serverResetNpcPaymentAnimation(onlineNpc);
                    }
                );
            }
            else if (paymenType == EPaymentType.Money)
            {
                Transform moneyTransform = tweeningNpcDollarTarget;
                ObjectCurveMover.curveMovement(paymentTransform, moneyTransform, 0.5f, 0.4f, () =>
                    {
                        Destroy(_paymentObject);
                        serverResetNpcPaymentAnimation(onlineNpc);
                    }
                );
            }
        }

        /// <summary>
        /// This runs inside the tween callback on every client, but only the server instance acts,
        /// so the NPC's equipment is removed once.
        /// </summary>
        private void serverResetNpcPaymentAnimation(IOnlineNpc _onlineNpc)
        {
            if (isServer && _onlineNpc != null)
            {
                marketMain.onlineNpcManager.cmd_removeNpcEquipment(_onlineNpc.getId());
            }
        }

        /// <summary>
        /// The queue advances first, then money, reports and tracking are updated, and listeners
        /// come last so they observe the updated state.
        /// </summary>
        public void onCashierCompleteSubmit(ISalesTransient _salesData)
        {
            marketMain.nextQueueCashier();
            
            int totalPrices = _salesData.getTotalPrices();
            
            Seed.Player.toHFS().updateMoney(totalPrices);
            DailyReportManager.getInstance().addIncomeToday(totalPrices);

            addReportCommoditiesSold(_salesData);
            // Each completed submit counts as exactly one customer, whatever the number of items.
            DailyReportManager.getInstance().addTotalCustomerToday(1);
            
            Seed.Tracker.track(EEventTracker.SERVE_CUSTOMER_MARKET, _salesData.toJson());

            foreach (IPaymentToCashierListener paymentToCashierListener in paymentToCashierListeners)
            {
                paymentToCashierListener.onPaymentCompleted(_salesData);
            }
        }

        /// <summary>
        /// Counts sold items by type; types other than Plant and Fish are ignored. For example, 2
        /// plants, 1 fish and 1 other item record 3 commodities, 2 plants and 1 fish.
        /// </summary>
        private void addReportCommoditiesSold(ISalesTransient _salesData)
        {
            List<ICommoditySellTransient> salesItems = _salesData.getSalesItems();
            int plantSold = 0;
            int fishSold = 0;
            foreach (ICommoditySellTransient soldCommodity in salesItems)
            {
                ECommodityType type = soldCommodity.getType();
                switch (type)
                {
                    case ECommodityType.Plant:
                        plantSold++;
                        break;
                    case ECommodityType.Fish:
                        fishSold++;
                        break;
                }
            }

            // When no plant or fish was sold, nothing is added to the report.
            if (fishSold > 0 || plantSold > 0)
            {
                DailyReportManager.getInstance().addCommoditySoldToday(fishSold + plantSold);

                if (plantSold > 0)
                {
                    DailyReportManager.getInstance().addPlantSoldToday(plantSold);
                }

                if (fishSold > 0)
                {
                    DailyReportManager.getInstance().addFishSoldToday(fishSold);
                }
            }
        }

        public void addPaymentToCashierListener(IPaymentToCashierListener _paymentToCashierListener)
        {
            if(paymentToCashierListeners.Contains(_paymentToCashierListener) == false)
            {
                paymentToCashierListeners.Add(_paymentToCashierListener);
            }
        }

        public bool removePaymentToCashierListener(IPaymentToCashierListener _paymentToCashierListener)
        {
            // Returns false when the listener was not registered.
            return paymentToCashierListeners.Remove(_paymentToCashierListener);
        }

        public void transferCommoditiesIntoCashier(IOnlineNpc _npc)
        {
            // The items are read before they are removed from the NPC, so the same list goes into
            // the cashier. The payment type starts as None until a payment is recorded.
            List<ICommoditySellTransient> buyedItems = marketMain.onlineNpcManager.server_getNpcBuyedItem(_npc.getId());
            cashierManager.server_AddSalesTransients(_npc.getId(), buyedItems, 0, (int)EPaymentType.None);
            marketMain.onlineNpcManager.server_removeNpcBuyedItem(_npc.getId(), buyedItems);

            // Without a hired cashier, the sale waits for the player to click the NPC's payment
            // instrument.
            if (isHaveCashierNPC())
            {
                StartCoroutine(triggerCustomerAutoPayAsync(_npc));
            }
        }

        public bool isHaveCashierNPC()
        {
            return this.haveCashier;
        }

        /// <summary>
        /// The timeline is: cashier starts working, 1 s pause, tween, 5 s wait, auto-pay, 1 s
        /// pause, cashier stops working, roughly 7 s per customer.
        /// </summary>
        private IEnumerator triggerCustomerAutoPayAsync(IOnlineNpc _npc)
        {
            offlineCashierNpc.startWorking();

            yield return new WaitForSeconds(1.0f);

            customerAutoTweeningPayment(_npc);
            
            float tweenDuration = 5.0f;
            yield return new WaitForSeconds(tweenDuration);

            cashierManager.server_triggerAutoPay(_npc.getId());

            yield return new WaitForSeconds(1.0f);
            
            offlineCashierNpc.stopWorking();
        }

        private void customerAutoTweeningPayment(IOnlineNpc _npc)
        {
            // An NPC carrying nothing gets neither a tween nor a payment update. Carried equipment
            // without an instrument still sends the tween command (the RPC then returns early) and
            // records None as the type.
            GameObject carryingEquipmentObject = _npc.getCurrentCarryingEquipment();
            if (carryingEquipmentObject != null)
            {
                IPaymentInstrument paymentInstrument = carryingEquipmentObject.GetComponentInChildren<IPaymentInstrument>();
                EPaymentType paymentType = EPaymentType.None;
                if (paymentInstrument != null)
                {
                    paymentType = paymentInstrument.getPaymentType();
                }

                cmdTweeningPayment(_npc.getNetIdentity());
                cashierManager.cmd_UpdateSalesPayment(_npc.getId(), paymentType);
            }
        }

        /// <summary>
        /// Hiring turns off player interaction with the cashier and starts auto-pay right away for
        /// the first NPC already waiting. Later NPCs start auto-pay through
        /// transferCommoditiesIntoCashier.
        /// </summary>
        public void hireCashier()
        {
            this.haveCashier = true;
            offlineCashierNpc.show();
            offlineCashierNpc.stopWorking();
            cashierManager.setInteractable(false);
            OnlineNpc findFirstWaitingPaymentNpc = marketMain.getFirstWaitPaymentNpc();
            if (findFirstWaitingPaymentNpc != null)
            {
                StartCoroutine(triggerCustomerAutoPayAsync(findFirstWaitingPaymentNpc));
            }
        }
        
        public void movePlayerBehindCashier()
        {
            // Teleports the local player to the marker behind the counter, then leaves cashier
            // mode.
            Seed.NetworkManager.getLocalPlayer().transform.position =
                this.playerPositionBehindCashier.position;
            cashierManager.getCashierObject().exitCashierMode();
        }

        /// <summary>
        /// Always false with a hired cashier. Otherwise true only while the cashier holds a
        /// transient whose payment type has been set to something other than None.
        /// </summary>
        public bool isInActiveTransaction()
        {
            if (this.isHaveCashierNPC())
            {
                return false;
            }

            SalesTransient transient = cashierManager.getCashierObject().getTransient();
            return (transient != null && transient.getPaymentType() != (int)EPaymentType.None);
        }
    }
}
