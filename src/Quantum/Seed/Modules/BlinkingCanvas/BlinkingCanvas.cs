/*
 * Makes a canvas blink by switching its CanvasGroup alpha between 0 and 1 every intervalInSeconds
 * while active. onStart makes sure a CanvasGroup exists, and Update runs the timer down each
 * frame. activate and deactivate only pause or resume the switching, so a paused canvas stays
 * shown or hidden as it was.
 */
using UnityEngine;
using Quantum.Core.View;

namespace Quantum.Seed.Modules.BlinkingCanvas
{
    public class BlinkingCanvas : CanvasView
    {
        [SerializeField] private float       intervalInSeconds = 0.1f;
        [SerializeField] private CanvasGroup canvasGroup;
        private                  bool        active = true;
        private                  float       currentTime;

        protected override void onAwake()
        {
            base.onAwake();
            // The countdown starts at the full interval, so the first switch comes one interval
            // after updates begin, for example after 0.1 s.
            currentTime = intervalInSeconds;
        }

        protected override void onStart()
        {
            base.onStart();
            // The code uses an assigned group first, then one already on the object, and adds a
            // new one only when neither exists.
            if (!canvasGroup)
                canvasGroup = TryGetComponent(out CanvasGroup _canvasGroup)
                    ? _canvasGroup
                    : gameObject.AddComponent<CanvasGroup>();
        }

        public void activate()
        {
            active = true;
        }

        public void deactivate()
        {
            active = false;
        }
        
        private void Update()
        {
            if (!active || !canvasGroup) return;
            
            currentTime -= Time.deltaTime;
                  
            if (currentTime <= 0)
            {
                if (isCanvasGroupShown()) hideCanvasGroup();
                else showCanvasGroup();
                currentTime = intervalInSeconds;
            }
        }

        private bool isCanvasGroupShown()
        {
            return canvasGroup.alpha > 0;
        }

        private void showCanvasGroup()
        {
            canvasGroup.alpha = 1;
        }

        private void hideCanvasGroup()
        {
            canvasGroup.alpha = 0;
        }
    }
}
