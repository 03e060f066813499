/*
 * Collects a name, an email and a message from three input fields and passes them to
 * Seed.Feedback.send each time the submit button is clicked.
 */
using Quantum.Core.Objects;
using Quantum.Seed.Facades;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Sandbox.DataRelation.Feedback
{
    public class FeedbackHandler : MonoObject
    {
        [SerializeField] private TMP_InputField nameText;
        [SerializeField] private TMP_InputField emailText;
        [SerializeField] private TMP_InputField contentText;
        [SerializeField] private Button submitButton;

        protected override void Start()
        {
            base.Start();
            
            submitButton.onClick.AddListener(onClickSubmitButton);
        }
        
        private void onClickSubmitButton()
        {
            // The fields are read at click time, so what is sent is the text present when the
            // button is pressed.
            Seed.Feedback.send(nameText.text, emailText.text, contentText.text);
        }
    }
}
