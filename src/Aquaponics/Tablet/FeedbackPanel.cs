/*
 * Lets the player send feedback. The submit button sends the name, email and message fields
 * through the feedback service and stays disabled until a result arrives. On success, pressing OK
 * clears the email and message and refreshes the panel, which refills the name and re-enables the
 * button. On failure, the button is re-enabled only when OK is pressed and the typed text is kept.
 * Labels are reapplied from LangKey on start and on every refresh.
 */
using Newtonsoft.Json.Linq;
using Quantum.Core.Objects;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using Quantum.Seed.Modules.ServerRequest.Feedback;
using Quantum.Seed.Modules.Sound;
using Quantum.UI.Confirmation;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Aquaponics.Tablet
{
    public class FeedbackPanel : MonoObject, ITabletPanelView, ILangSubscriber
    {
        [SerializeField] private TMP_InputField nameText;
        [SerializeField] private TMP_InputField emailText;
        [SerializeField] private TMP_InputField contentText;
        [SerializeField] private Button submitButton;

        [Header("Titles")] [SerializeField] private TMP_Text descriptionText;
        [SerializeField] private TMP_Text nameTextTitle;
        [SerializeField] private TMP_Text emailTextTitle;
        [SerializeField] private TMP_Text contentTextTitle;
        [SerializeField] private TMP_Text submitButtonText;

        protected override void onStart()
        {
            base.onStart();

            submitButton.onClick.AddListener(onClickSubmitButton);

            refreshTranslatedTexts();
        }

        private void onClickSubmitButton()
        {
            // Disabled before sending so that further clicks cannot send again while the request
            // is pending.
            submitButton.enabled = false;
            Seed.Feedback.send(nameText.text, emailText.text, contentText.text, null, showMessageFeedbackSuccess,
                showMessageFeedbackFailed);
        }

        private void showMessageFeedbackSuccess(FeedbackData _feedbackData)
        {
            var title = LangKey.FEEDBACK.translate();
            var message = LangKey.FEEDBACK_SUBMIT_SUCCESS.translate();
            var ok = LangKey.OK.translate();
            GlobalConfirmationView.getInstance().showConfirmationYesOnly(title, message, ok, _onClickYes: () =>
            {
                // The name is not cleared here; refreshPanel refills it from the player.
                resetInputFields();
                refreshPanel();
            });
        }

        private void resetInputFields()
        {
            emailText.text = "";
            contentText.text = "";
        }

        private void showMessageFeedbackFailed(FeedbackData _feedbackData)
        {
            var title = LangKey.FEEDBACK.translate();
            var message = LangKey.FEEDBACK_SUBMIT_FAILED.translate();
            var ok = LangKey.OK.translate();
            GlobalConfirmationView.getInstance().showConfirmationYesOnly(title, message, ok, _onClickYes: () =>
            {
                // The fields are left as they are, so the same text can be sent again.
                submitButton.enabled = true;
            });
        }

        private void autoFillName()
        {
            // Empty when there is no player.
            nameText.text = Seed.Player != null ? Seed.Player.getSteamName() : "";
        }

        public void refreshPanel()
        {
            autoFillName();
            submitButton.enabled = true;

            refreshTranslatedTexts();
        }

        /// <summary>
        /// Refills the name each time the panel is shown or hidden, overwriting any edit the player
        /// made.
        /// </summary>
        public void setActive(bool _active)
        {
            autoFillName();
            gameObject.SetActive(_active);
        }

        public void refreshTranslatedTexts()
        {
            descriptionText.SetText(LangKey.FEEDBACK_DESCRIPTION.translate(), true);
            nameTextTitle.SetText(LangKey.FEEDBACK_YOUR_STEAM_NAME.translate(), true);
            emailTextTitle.SetText(LangKey.FEEDBACK_YOUR_EMAIL.translate(), true);
            contentTextTitle.SetText(LangKey.FEEDBACK_YOUR_FEEDBACK.translate(), true);
            submitButtonText.SetText(LangKey.FEEDBACK_SUBMIT.translate(), true);
        }
    }
}
