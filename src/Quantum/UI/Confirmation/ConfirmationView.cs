/*
 * A reusable yes/no dialog on a CanvasView. showConfirmation fills the texts, stores the two
 * callbacks and shows the canvas, and each button hides the dialog before running its callback.
 * onHide clears both callbacks, so a callback can run at most once per showing, and none can run
 * after the dialog is hidden in any other way. Awake hides the dialog, so it starts closed.
 */
using System;
using Quantum.Core.View;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Quantum.Seed.Modules.Language;

namespace Quantum.UI.Confirmation
{
    public class ConfirmationView : CanvasView
    {
        [SerializeField] TMP_Text title_txt;
        [SerializeField] TMP_Text message_txt;
        [SerializeField] Button yes_btn;
        [SerializeField] Button no_btn;
        [SerializeField] TMP_Text yes_txt;
        [SerializeField] TMP_Text no_txt;

        private Action OnClickYes { get; set; }
        private Action OnClickNo { get; set; }

        protected override void Awake()
        {
            base.Awake();

            hide();

            yes_btn.onClick.AddListener(onClickYes);
            no_btn.onClick.AddListener(onClickNo);
        }

        protected override void onHide()
        {
            base.onHide();

            OnClickYes = null;
            OnClickNo = null;

        }

        /// <summary>
        /// The callback is copied first because hide() triggers onHide, which sets OnClickYes to
        /// null. Invoking it afterwards also lets the callback open a new confirmation without that
        /// one being cleared.
        /// </summary>
        protected void onClickYes()
        {
            Action _onClickYes = OnClickYes;
            hide();
            _onClickYes?.Invoke();
        }

        protected void onClickNo()
        {
            Action _onClickNo = OnClickNo;
            hide();
            _onClickNo?.Invoke();
        }

        public void showConfirmation(string _title, string _message, Action _onClickYes = null, Action _onClickNo = null, string _customYesText = "", string _customNoText = "")
        {
            // Hiding first clears the previous callbacks through onHide before the new ones are
            // stored.
            if (isShown())
            {
                hide();
            }

            title_txt.SetText(_title);
            message_txt.SetText(_message);
            OnClickYes = _onClickYes;
            OnClickNo = _onClickNo;

            yes_btn.gameObject.SetActive(true);
            no_btn.gameObject.SetActive(true);
            // Empty custom texts fall back to "Yes" and "No". Both labels are translated and then
            // upper-cased.
            if (_customYesText.Length == 0) _customYesText = "Yes";
            if (_customNoText.Length == 0) _customNoText = "No";
            setYesText(_customYesText.translate().ToUpper());
            setNoText(_customNoText.translate().ToUpper());
            show();
        }

        /// <summary>
        /// The yes callback is also stored as the no callback, so anything that calls onClickNo
        /// runs the same action. _yesText is applied after showConfirmation, so it is shown as
        /// given, neither translated nor upper-cased.
        /// </summary>
        public void showConfirmationYesOnly(string _title, string _message, string _yesText, Action _onClickYes = null)
        {
            showConfirmation(_title, _message, _onClickYes, _onClickYes);
            setYesText(_yesText);
            no_btn.gameObject.SetActive(false);
        }

        public void setYesText(string _yesText)
        {
            yes_txt.text = _yesText;
        }

        public void setNoText(string _noText)
        {
            no_txt.text = _noText;
        }
    }
}
