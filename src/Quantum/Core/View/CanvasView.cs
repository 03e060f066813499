using Quantum.Core.Objects;
using UnityEngine;

namespace Quantum.Core.View
{
    /// <summary>
    /// A view shown and hidden through its canvas.
    /// </summary>
    public class CanvasView : MonoObject, IView
    {
        protected Canvas canvas;

        protected override void Awake()
        {
            canvas = GetComponent<Canvas>();
            if (canvas == null)
            {
                canvas = GetComponentInChildren<Canvas>(true);
            }
            base.Awake();
        }

        public virtual void show()
        {
            canvas.enabled = true;
            onShow();
        }

        /// <summary>
        /// Hides the canvas; onHide runs even when it was already hidden.
        /// </summary>
        public void hide()
        {
            canvas.enabled = false;
            onHide();
        }

        public bool isShown()
        {
            return canvas != null && canvas.enabled;
        }

        protected virtual void onShow()
        {
        }

        protected virtual void onHide()
        {
        }
    }
}
