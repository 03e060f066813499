/*
 * Shows one notification message that rises into place, stays for a set time, then rises further
 * and destroys its own GameObject. startNotification sets the text and callback and starts the
 * intro tweens. When they complete, focus starts the countdown that Update runs down. At zero,
 * endTween invokes the callback and starts the exit tweens, and their completion destroys the
 * object.
 */
using System;
using TMPro;
using UnityEngine;

namespace RENNOVIA.UI.Notification
{
    public class NotificationItem : MonoBehaviour
    {
        [SerializeField] private TMP_Text message_txt;
        [SerializeField] private CanvasGroup canvasGroup;
        
        /// <summary>
        /// Distance in world units that the item starts below its resting height, and that it moves
        /// above it on exit.
        /// </summary>
        private float startEndYOffset = 27;
        private float startEndScale = 1;
        private float startEndMoveTime = 0.5f;
        private float focusTime = 2.5f;
        
        private float focusAlpha = 1;
        private float startEndAlpha = 1;
        /// <summary>
        /// Seconds left before the exit. Update also counts this down during the intro, but focus
        /// resets it to focusTime.
        /// </summary>
        private float remainingTime = 2.5f;

        private Action OnCompleted;
        private bool tweenActive = false;

        public void startNotification(string _message, Action _onCompleted)
        {
            OnCompleted = _onCompleted;
            message_txt.SetText(_message);
            startTween();
        }

        public void stopNotification()
        {
            // Setting zero makes the next Update start the exit.
            this.remainingTime = 0;
        }

        private void initTween()
        {
            canvasGroup.alpha = startEndAlpha;
            transform.localScale = startEndScale * Vector3.one;
            Vector3 pos = transform.position;
            pos.y -= startEndYOffset;
            transform.position = pos;
            tweenActive = true;
        }

        void startTween()
        {
            initTween();

            LeanTween.alphaCanvas(canvasGroup, focusAlpha, startEndMoveTime);
            LeanTween.scale(this.gameObject, Vector3.one, startEndMoveTime);
            // The target is read after initTween has moved the item down, so the item returns to
            // its starting height.
            LeanTween.moveY(this.gameObject, transform.position.y + startEndYOffset, startEndMoveTime).setOnComplete(focus);
        }

        private void Update()
        {
            if(tweenActive == false)
            {
                return;
            }
            if(remainingTime <= 0)
            {
                endTween();
                return;
            }
            remainingTime -= Time.deltaTime;
        }

        void focus()
        {
            canvasGroup.alpha = focusAlpha;
            transform.localScale = Vector3.one;
            remainingTime = focusTime;
        }

        void endTween()
        {
            OnCompleted?.Invoke();
            tweenActive = false;

            LeanTween.alphaCanvas(canvasGroup, startEndAlpha, startEndMoveTime);
            LeanTween.scale(this.gameObject, startEndScale * Vector3.one, startEndMoveTime);
            LeanTween.moveY(this.gameObject, transform.position.y + startEndYOffset, startEndMoveTime).setOnComplete(destroyObject);
        }

        public void destroyObject()
        {
            Destroy(this.gameObject);
        }
    }
}
