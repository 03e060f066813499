/*
 * Shows notification messages one at a time in a container that scales open horizontally.
 * showNotification queues a message and spawns a NotificationItem for it when none is on screen.
 * When that item reports completion, the next queued message is spawned; with the queue empty, the
 * container closes after a delay and the canvas is disabled. By default a new message replaces
 * both the queue and the current item, and it plays a click sound.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RENNOVIA.UI.Notification {

    public class NotificationView : MonoBehaviour {

        static NotificationView instance;

        [SerializeField] private NotificationItem prefabNotificationItem = null;
        [SerializeField] private Transform container = null;

        Canvas canvas;

        NotificationItem currentNotificationItem;
        Queue<string> queueActivities = new Queue<string>();

        public static NotificationView getInstance()
        {
            if (instance == null)
            {
                instance = FindObjectOfType<NotificationView>();
            }
            return instance;
        }

        /// <summary>
        /// Needs a Canvas on this GameObject. The container starts at zero X scale, so it stays
        /// closed until show tweens it open.
        /// </summary>
        void Awake()
        {
            canvas = GetComponent<Canvas>();
            resetScaleContainer();
        }

        public void hide()
        {
            canvas.enabled = false;
            resetScaleContainer();
        }

        public void show()
        {
            canvas.enabled = true;
            // Cancels a scheduled close, so a message arriving within the 0.4 s delay keeps the
            // container open.
            CancelInvoke("hideTweenContainer");
            tweenContainer();
        }

        public void showNotification(string _activities, bool _overwriteQueue = true, bool _usingSound = true)
        {
            show();
            // With _overwriteQueue false, the message waits behind the queued ones and behind the
            // item already on screen.
            if (_overwriteQueue)
            {
                clearQueue();
                if (currentNotificationItem != null)
                {
                    resetCurrentNotification();
                }
            }

            addQueue(_activities);
            // Spawns only when nothing is showing; otherwise CurrentNotificationItem_OnCompleted
            // takes the message from the queue later.
            if (currentNotificationItem == null)
            {
                spawnCurrentActivity();
            }

            if (_usingSound)
            {
                Quantum.Core.Common.DDOLSingleton<Quantum.Seed.Modules.Sound.SoundManager>.getInstance().playOneShot("SFX", "Sounds/SFX/SFX_WoodenClick");
            }
        }

        void resetCurrentNotification()
        {
            currentNotificationItem.destroyObject();
            currentNotificationItem = null;
        }

        #region Queue
        void addQueue(string _activities)
        {
            queueActivities.Enqueue(_activities);
        }

        void clearQueue()
        {
            queueActivities.Clear();
        }

        string getCurrentActivities()
        {
            // Returns an empty string rather than throwing when the queue is empty.
            if (!isQueueExist())
            {
                return "";
            }
            return queueActivities.Dequeue();
        }

        bool isQueueExist()
        {
            return queueActivities.Count > 0;
        }
        #endregion

        void spawnCurrentActivity()
        {
            currentNotificationItem = Instantiate(prefabNotificationItem, container);
            string activities = getCurrentActivities();
            currentNotificationItem.startNotification(activities, CurrentNotificationItem_OnCompleted);
        }

        void CurrentNotificationItem_OnCompleted()
        {
            // Cleared first so that a showNotification arriving during the close delay spawns a
            // new item.
            currentNotificationItem = null;
            if (!isQueueExist())
            {
                hideContainer();
            }
            else
            {
                spawnCurrentActivity();
            }
        }

        #region Tweening
        void tweenContainer()
        {
            LeanTween.scaleX(container.gameObject, 1f, 0.2f);
        }

        void hideContainer()
        {
            // Invoke and CancelInvoke refer to hideTweenContainer by name, so renaming that method
            // stops the delayed close without any compile error.
            Invoke("hideTweenContainer", 0.4f);
        }

        void hideTweenContainer()
        {
            // Scales the container back to zero over 0.2 s, after which hide disables the canvas
            // and resets the scale.
            LeanTween.scaleX(container.gameObject, 0, 0.2f).setOnComplete(hide);
        }

        void resetScaleContainer()
        {
            container.gameObject.transform.localScale = new Vector3(0f, 1f, 1f);
        }
        #endregion
    }
}
