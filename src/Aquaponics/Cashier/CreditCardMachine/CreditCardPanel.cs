/*
 * Runs the card terminal screen: numpad keys build an amount string, which is checked against the
 * sale's payment total before a submit is passed on. A key press updates combineAmount and reports
 * it to the input listener, but the shown amount changes only when onNumpadClicked is called with
 * a combined string. initDisplay sets the target from the sale. submitAmount either forwards the
 * submit or shows a wrong-amount notification. Interaction is switched by enabling the
 * GraphicRaycaster.
 */
using System.Collections.Generic;
using Quantum.Core.View;
using Quantum.Seed.Extensions;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using UnityEngine;
using UnityEngine.UI;

namespace Aquaponics.Cashier.CreditCardMachine
{
    public class CreditCardPanel : CanvasView, ILangSubscriber
    {
        [SerializeField]
        private GraphicRaycaster graphicRaycaster;
        [SerializeField]
        private TMPro.TMP_Text title_txt;

        [Header("Components")]
        [SerializeField]
        private TMPro.TMP_Text amount_txt;
        [SerializeField]
        private Button submit_btn;

        [Header("Numpad")]
        [SerializeField]
        private List<NumPad> numpads;

        /// <summary>
        /// Amount typed so far, as text; it is reset to "0" rather than left empty.
        /// </summary>
        private string combineAmount;
        /// <summary>
        /// Payment total expected from the card. 0 means no sale and never counts as correct.
        /// </summary>
        private int targetAmount;

        private ICreditCardMachineInputListener inputListener;
        public void setCreditCardMachineInputListener(ICreditCardMachineInputListener _listener)
        {
            inputListener = _listener;
        }
        protected override void Awake()
        {
            base.Awake();
            submit_btn.OnClick(onClickSubmit, true, "Sounds/SFX/SFX_PinBip");
            updateAmountText();
            initNumpads();
        }
        protected override void onStart()
        {
            base.onStart();
            findCamera();
            Seed.Lang.subscribe(this);
            updateTexts();
        }
        #region setup
        private void OnDestroy()
        {
            Seed.Lang.unsubscribe(this);
        }
        #endregion
        #region numpads
        private void initNumpads()
        {
            foreach (NumPad _numpad in numpads)
            {
                _numpad.init(NumPad_OnNumpadClicked);
            }
        }
        #endregion
        #region camera

        private void findCamera()
        {
            // The main camera is assigned only when the canvas has none, and enableInteraction
            // repeats this check before raycasting is turned on.
            if (canvas.worldCamera == null)
            {
                canvas.worldCamera = Camera.main;
            }
        }
        #endregion
        #region interactable obj
        public void enableInteraction()
        {
            findCamera();
            graphicRaycaster.enabled = true;
        }

        public void disableInteraction()
        {
            graphicRaycaster.enabled = false;
        }
        #endregion
        #region display
        internal void initDisplay(ISalesTransient salesTransient)
        {
            if (salesTransient == null)
            {
                clearCreditCard();
                return;
            }
            // The target is the sale's total payment, not its total price.
            targetAmount = salesTransient.getTotalPayment();
        }
        private void NumPad_OnNumpadClicked(NumPad _numpad)
        {
            string _dialKey = _numpad.getKey();
            // The display isn't refreshed here; it updates when onNumpadClicked receives a
            // combined string.
            updateCombineAmount(_dialKey);

            inputListener?.CreditCardMachine_OnNumpadClicked(combineAmount);
        }
        public void onNumpadClicked(string _combinedAmount)
        {
            combineAmount = _combinedAmount;
            updateAmountText();
        }
        private void updateSubmitBtnInteractable()
        {
            if (submit_btn == null) return;

            bool _canSubmit = isAmountCorrect();
            submit_btn.interactable = _canSubmit;
        }
        private bool isAmountCorrect()
        {
            int _amount = 0;
            // A failed parse leaves 0, so a string with a decimal point such as "12.5" never
            // matches.
            int.TryParse(combineAmount, out _amount);

            bool _result = targetAmount != 0 && targetAmount == _amount;
            return _result;
        }
        public void updateCombineAmount(string _value)
        {

            // C clears to "0". CE drops the last character and falls back to "0" when nothing is
            // left, so "75" becomes "7", then "0".
            if (_value.ToUpper().Trim() == "C")
            {
                combineAmount = "0";
            }
            else if (_value.ToUpper().Trim() == "CE")
            {
                if (combineAmount.Length > 0)
                {
                    combineAmount = combineAmount.Substring(0, combineAmount.Length - 1);

                    if (combineAmount == "")
                    {
                        combineAmount = "0";
                    }
                }

            }
            else
            {
                if (_value == ".")
                {
                    // A point is refused if one is already present or only one character has been
                    // typed, so "0" and "5" can't take a point but "12" can become "12.".
                    if (combineAmount.Contains(".") || combineAmount.Length <= 1)
                        return;
                }

                // A lone "0" is replaced instead of extended, so typing 7 after a clear gives "7",
                // not "07".
                if (combineAmount == "0")
                {
                    combineAmount = ""; // reset '0';
                }
                combineAmount += _value;
            }
        }
        public void clearCreditCard()
        {
            combineAmount = "0";
            targetAmount = 0;
            updateAmountText();

        }
        private void updateAmountText()
        {
            amount_txt.text = "$" + combineAmount;
        }
        private void onClickSubmit()
        {
            submitAmount();
        }
        #endregion
        public void submitAmount()
        {
            // Both the submit button and the submit input action arrive here.
            if (isAmountCorrect())
            {
                inputListener?.CreditCardMachine_OnSubmit();
            }
            else
            {
                string _title = "Wrong Amount".translate();
                RENNOVIA.UI.Notification.NotificationView.getInstance().showNotification(_title, true, true);
            }
        }
        #region multiple languanges
        public void refreshTranslatedTexts()
        {
            updateTexts();
        }
        private void updateTexts()
        {
            title_txt.SetText("Total".translate().ToUpper());
            submit_btn.transform.translateChild("Submit".translate().ToUpper());
        }

        #endregion
    }
}
