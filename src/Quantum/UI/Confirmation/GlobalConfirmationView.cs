/*
 * A confirmation dialog that persists across scenes, using the same single-instance rules as the
 * picture dialog. It adds input handling: while shown, the UI Confirm and Cancel input actions
 * trigger yes and no. Handlers are subscribed in onShow and removed in onHide, and the
 * OnShowConfirmation and OnHideConfirmation events let other code react to each change.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Quantum.UI.Confirmation
{
    public class GlobalConfirmationView : ConfirmationView
    {
        public event Action OnShowConfirmation;
        public event Action OnHideConfirmation;

        static GlobalConfirmationView __instance;

        public static GlobalConfirmationView getInstance()
        {
            if (__instance == null)
            {
                __instance = FindObjectOfType<GlobalConfirmationView>();
            }
            return __instance;
        }

        private void initSingleton()
        {
            if (__instance == null)
            {
                __instance = this;
                DontDestroyOnLoad(__instance.gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        private void removeSingleton()
        {
            __instance = null;
        }

        protected override void Awake()
        {
            base.Awake();
            initSingleton();
        }

        void onClickConfirm(InputAction.CallbackContext _obj)
        {
            onClickYes();
        }

        void onClickCancel(InputAction.CallbackContext _obj)
        {
            // Cancel follows the no path. After showConfirmationYesOnly that path holds the yes
            // callback, so Cancel runs the yes action too.
            onClickNo();
        }

        protected override void onShow()
        {
            base.onShow();
            InputManager.UI.Confirm.performed += onClickConfirm;
            InputManager.UI.Cancel.performed += onClickCancel;
            OnShowConfirmation?.Invoke();
        }

        protected override void onHide()
        {
            // Unsubscribing here, before the base hide logic, means Confirm and Cancel presses do
            // nothing while the dialog is hidden.
            InputManager.UI.Confirm.performed -= onClickConfirm;
            InputManager.UI.Cancel.performed -= onClickCancel;
            OnHideConfirmation?.Invoke();
            base.onHide();
        }
    }
}
