/*
 * Shows progress on a CanvasView through a fill image, with optional complete, warning and special
 * images toggled separately. It starts hidden with the warning image off, and updateProgress hides
 * it again whenever progress drops to zero.
 */
using Quantum.Core.View;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace RENNOVIA.ProgressView {

    public class ProgressView : CanvasView, IProgressView 
    {
        [SerializeField] private Image progress_img = null;
        [SerializeField] private Image complete_img = null;
        [SerializeField] private Image warning_img = null;
        [SerializeField] private Image special_img = null;

        protected override void onStart()
        {
            base.onStart();
            // Points the canvas at the camera tagged main at the moment of start.
            canvas.worldCamera = Camera.main;
            hide();

            if (warning_img != null)
            {
                warning_img.gameObject.SetActive(false);
            }
        }

        public void updateProgress(float _currentProgress)
        {
            progress_img.fillAmount = _currentProgress;

            // Image.fillAmount is clamped to 0..1, so the value read back treats anything at or
            // above 1 as complete: 1.2 is stored as 1 and turns complete_img on.
            bool _completed = progress_img.fillAmount >= 1f;
            if (complete_img != null) {
                complete_img.gameObject.SetActive(_completed);
            }

            // This method only hides the view; showing it is left to the caller.
            if (_currentProgress <= 0f)
            {
                hide();
            }
        }

        public void setWarningStatus(bool _isWarning)
        {
            if (warning_img == null)
            {
                return;
            }
            warning_img.gameObject.SetActive(_isWarning);
        }

        public void setSpecialStatus(bool _isSpecial)
        {
            if (special_img == null)
            {
                return;
            }
            special_img.gameObject.SetActive(_isSpecial);
        }
    }
}
