/*
 * Shows one objective row with a title and a progress text. When the objective is done, the
 * progress text blinks in a loop made of three LeanTween steps: it stays visible for 0.5 s, fades
 * out over 0.25 s and fades back in over 0.25 s, so one cycle takes 1 s. blinkTweenId always holds
 * the id of the step now running, so it can be cancelled when the objective stops being done or
 * the object is destroyed.
 */
using Quantum.Core.Common;
using Quantum.Core.Objects;
using TMPro;
using UnityEngine;

namespace Aquaponics.Objective
{
    public class ObjectiveItem : MonoObject
    {
        [SerializeField] private TextMeshProUGUI titleTxt = null;
        [SerializeField] private TextMeshProUGUI progressTxt = null;

        private float blinkDuration = 0.25f;
        private float visibleDuration = 0.5f;
        private int blinkTweenId = -1;

        /// <summary>
        /// Passing false stops any blink in progress; passing true starts a new blink loop.
        /// </summary>
        public void setInfo(string _title, string _progress, bool _isDone)
        {
            this.titleTxt.text = _title;
            this.progressTxt.text = _progress;

            if (_isDone)
            {
                startBlinkingProgressText1();
            }
            else
            {
                stopBlinkingProgressText();
            }
        }

        private void startBlinkingProgressText1()
        {
            // The step-one delay, step two fade-out and step three fade-in each start the next
            // step when they finish, which makes the loop endless until it is cancelled.
            this.blinkTweenId = LeanTween.delayedCall(this.visibleDuration, this.startBlinkingProgressText2).id;
        }

        private void startBlinkingProgressText2()
        {
            var blinkValue = LeanTween.value(gameObject, 1f, 0f, this.blinkDuration)
                .setEase(LeanTweenType.easeInOutSine)
                .setOnUpdate(value =>
                {
                    this.progressTxt.alpha = value;
                }).setOnComplete(this.startBlinkingProgressText3);

            this.blinkTweenId = blinkValue.id;
        }

        private void startBlinkingProgressText3()
        {
            var blinkValue = LeanTween.value(gameObject, 0f, 1f, this.blinkDuration)
                .setEase(LeanTweenType.easeOutSine)
                .setOnUpdate(value =>
                {
                    this.progressTxt.alpha = value;
                }).setOnComplete(this.startBlinkingProgressText1);

            this.blinkTweenId = blinkValue.id;
        }

        private void stopBlinkingProgressText()
        {
            // -1 means no blink has been started yet, so there is nothing to cancel.
            if (this.blinkTweenId == -1)
            {
                return;
            }

            if (LeanTween.isTweening(this.blinkTweenId))
            {
                LeanTween.cancel(this.blinkTweenId);
                // Alpha is set back to fully visible so a blink cancelled mid-fade does not leave
                // the text faded or hidden.
                this.progressTxt.alpha = 1f;
            }
        }

        private void OnDestroy()
        {
            // Cancels the running tween so it does not go on calling back into a destroyed object.
            stopBlinkingProgressText();
        }
    }
}
