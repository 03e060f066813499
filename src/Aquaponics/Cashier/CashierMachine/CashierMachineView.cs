/*
 * Drives the physical cash drawer for cash sales: the clickable bills, the pile of money handed
 * over, and the submit and reset input actions. Bill clicks are not applied here; they are
 * reported to the input listener as a nominal. dollarClicked then animates a bill onto the pile
 * and updates the tally held by CashierMachinePanel. isSubmitable caches the panel's exact-match
 * result, and OnCashierSubmitChangeMoney either forwards a submit or shows a dialog about the
 * mismatch. Nothing responds until initDisplay shows a cash sale, because isActive stays false
 * until then.
 */
using System.Collections.Generic;
using Aquaponics.CurveMover;
using RENNOVIA.UI.Legend;
using Quantum.Core.Objects;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using Quantum.UI.Confirmation;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Aquaponics.Cashier.CashierMachine
{
    public class CashierMachineView : MonoObject, IInteractableDollarClickedListener, IInteractableGivenMoneyListerner
    {
        [SerializeField]
        private Transform laciKasir;

        [SerializeField]
        private List<InteractableDollar> interactableDollars;
        [SerializeField]
        private InteractableGivenMoney interactableGivenMoney;

        [SerializeField]
        private CashierMachinePanel cashierMachinePanel;
        /// <summary>
        /// Last result of the panel's exact-change check. It is cleared after one submit, so a
        /// second submit with unchanged money falls through to the mismatch checks, and when the
        /// totals are equal those show nothing.
        /// </summary>
        private bool isSubmitable;


        /// <summary>
        /// Gates the input handlers and submit; it is true only while a cash sale is displayed.
        /// </summary>
        private bool isActive;

        private ICashierMachineInputListener inputListener;
        public void setCashierMachineInputListener(ICashierMachineInputListener _listener)
        {
            inputListener = _listener;
        }
        protected override void onStart()
        {
            base.onStart();

            setListenerDollarClicked();
            // These handlers stay bound until OnDestroy and use isActive to ignore presses outside
            // a cash sale.
            InputManager.Cashier.SubmitChangeMoney.started += OnClickCashierSubmitChangeMoney;
            InputManager.Cashier.ResetChangeMoney.started += OnCashierResetChangeMoney;
        }

        private void OnDestroy()
        {
            InputManager.Cashier.SubmitChangeMoney.started -= OnClickCashierSubmitChangeMoney;
            InputManager.Cashier.ResetChangeMoney.started -= OnCashierResetChangeMoney;

        }

        private void OnCashierResetChangeMoney(InputAction.CallbackContext context)
        {
            if (!isActive) return;
            inputListener?.cashierMachine_OnResetGiven();
        }

        private void OnClickCashierSubmitChangeMoney(InputAction.CallbackContext _context)
        {
            OnCashierSubmitChangeMoney();
        }
        #region listener
        public void OnCashierSubmitChangeMoney()
        {
            if (!isActive) return;
            if (isSubmitable == true)
            {
                isSubmitable = false;
                inputListener?.cashierMachine_OnSubmit();
                return;
            }

            string _title = "";
            string _message = "";

            int _givenTotal = cashierMachinePanel.getGivenTotal();
            int _changeToGive = cashierMachinePanel.getChangeToGive();
            // Too little money gives the player a choice: Yes takes everything back through the
            // reset callback, and No keeps counting. Too much money offers only OK, which resets
            // the given money.
            if (_givenTotal < _changeToGive)
            {
                _title = "Wrong Amount".translate();
                _message = "The given money is insufficient. Please confirm if you'd like to return all the money to the cashier or not.".translate();

                GlobalConfirmationView.getInstance().showConfirmation(_title, _message,
                _onClickYes: () =>
                {
                    inputListener?.cashierMachine_OnResetGiven();
                }
                , _onClickNo: null);
            }
            else if (_givenTotal > _changeToGive)
            {
                _title = "Wrong Amount".translate();
                _message = "The given money exceeds the correct amount. All the money will be returned to the cashier.".translate();

                GlobalConfirmationView.getInstance().showConfirmationYesOnly(_title, _message,
                "OK".translate(),
                _onClickYes: () =>
                {
                    inputListener?.cashierMachine_OnResetGiven();
                });
            }
        }

        #region interactable
        private void setListenerDollarClicked()
        {
            foreach (var dollar in interactableDollars)
            {
                dollar.setListenerDollarClicked(this);
            }
            interactableGivenMoney.setListenerDollarClicked(this);
        }
        /// <summary>
        /// Only reports the nominal to the listener; nothing changes on screen until dollarClicked
        /// is called.
        /// </summary>
        public void onDollarClicked(IInteractableDollar _interactableDollar)
        {
            int _nominal = _interactableDollar.getNominal();
            inputListener?.cashierMachine_OnDollarClicked(_nominal);
        }

        public void dollarClicked(int _nominal)
        {
            // The first configured dollar with the same nominal is the source of the new bill, so
            // the nominal has to belong to one of interactableDollars.
            IInteractableDollar _dollar = interactableDollars.Find(t => t.getNominal() == _nominal);
            Transform _dollarUnit = _dollar.spawnDollarUnit();

            Vector3 _endPosition = interactableGivenMoney.getDollarContainer().position;
            // Each bill already in the container raises the landing point by 0.002, so three
            // landed bills give 0.006 above the container. Bills are parented only in the
            // completion callback, so bills still in flight are not counted.
            _endPosition.y += interactableGivenMoney.getDollarContainer().childCount * 0.002f;

            Quaternion _endRotation = interactableGivenMoney.getDollarContainer().rotation;

            ObjectCurveMover.curveMovement(_dollarUnit, _endPosition, _endRotation, 0.5f, 0.3f, () =>
             {
                 _dollarUnit.SetParent(interactableGivenMoney.getDollarContainer());
             });

            int _givenNominal = _dollar.getNominal();
            // The tally and submit flag update at once, before the animation finishes.
            isSubmitable = cashierMachinePanel.updateGivenText(_givenNominal);

            interactableGivenMoney.setGivenMoneyText(cashierMachinePanel.getGivenTotal());

        }
        #endregion
        #endregion
        #region display
        public void initDisplay(ISalesTransient _salesTransient, bool _interactable)
        {
            destroyDollarsOnContainer();
            cashierMachinePanel.initDisplay(_salesTransient);

            if (_salesTransient == null)
            {
                setInteractableActive(false);
            }
            else
            {
                // The drawer can be used only for cash payments; card sales leave it inactive.
                bool _interactableMoney = _salesTransient.getPaymentType() == (int)Payment.EPaymentType.Money;

                setInteractableActive(_interactableMoney);
                if (_interactableMoney)
                {
                    if (_interactable)
                        GlobalLegendView.getInstance().addLegendText(getLegendMoney(), true);

                    // The panel was just reset, so this adds 0 and only re-checks. When the change
                    // owed is 0, submit becomes available straight away.
                    isSubmitable = cashierMachinePanel.updateGivenText(cashierMachinePanel.getGivenTotal());
                    interactableGivenMoney.setGivenMoneyText(cashierMachinePanel.getGivenTotal());
                }


            }
        }

        public void setDisplayMoneyOnStoreBalance(int _money)
        {
            cashierMachinePanel.setDisplayMoneyOnStoreBalance(_money);
        }

        private string getLegendMoney()
        {
            return LegendCreator.getLegendCashierModeMoney();
        }

        public void resetGiven()
        {
            // Destroying the visible bills and zeroing the tally together keeps the pile and the
            // number in step.
            destroyDollarsOnContainer();
            cashierMachinePanel.resetGiven();
            isSubmitable = cashierMachinePanel.updateGivenText(cashierMachinePanel.getGivenTotal());
            interactableGivenMoney.setGivenMoneyText(cashierMachinePanel.getGivenTotal());
        }

        public void resetView()
        {
            destroyDollarsOnContainer();
            cashierMachinePanel.resetView();
            setInteractableActive(false);
            removeLegendMoney();
        }

        public void removeLegendMoney()
        {
            GlobalLegendView.getInstance().removeLegendText(getLegendMoney());
        }

        /// <summary>
        /// Switches the bills and the given-money pile together and stores the flag the input
        /// handlers check.
        /// </summary>
        private void setInteractableActive(bool _value)
        {
            isActive = _value;

            foreach (var dollar in interactableDollars)
            {
                dollar.setInteractableActive(isActive);
            }

            interactableGivenMoney.setActiveGivenMoney(isActive);
        }
        public void setEnableCollider(bool _value)
        {
            foreach (var dollar in interactableDollars)
            {
                dollar.setEnableCollider(_value);
            }

        }

        private void destroyDollarsOnContainer()
        {
            for (int i = interactableGivenMoney.getDollarContainer().childCount - 1; i >= 0; i--)
            {
                Destroy(interactableGivenMoney.getDollarContainer().GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Clicking the pile of given money acts as a submit.
        /// </summary>
        public void onGivenMoneyClicked(IInteractableGivenMoney _interactableGivenMoney)
        {
            OnCashierSubmitChangeMoney();
        }
        #endregion

    }
}
