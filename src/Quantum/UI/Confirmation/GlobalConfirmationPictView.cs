/*
 * A confirmation dialog that persists across scenes and can also show a picture. One static
 * instance is kept: the first object to wake claims it and survives scene loads, and later copies
 * destroy themselves. getInstance searches the scene when nothing has registered yet. Each show
 * method sets the picture before calling the base dialog, and a null sprite hides the image.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Quantum.UI.Confirmation
{
    public class GlobalConfirmationPictView : ConfirmationView
    {
        [SerializeField] Image photoImg;

        static GlobalConfirmationPictView __instance;

        public static GlobalConfirmationPictView getInstance()
        {
            if (__instance == null)
            {
                __instance = FindObjectOfType<GlobalConfirmationPictView>();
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
                // A duplicate destroys its whole GameObject, not just this component.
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

        /// <summary>
        /// The inner call resolves to the base showConfirmation, because an Action cannot fill this
        /// overload's Sprite parameter.
        /// </summary>
        public void showConfirmation(string _title, string _message, Sprite _image = null, Action _onClickYes = null, Action _onClickNo = null, string _customYesText = "", string _customNoText = "")
        {
            updatePhotoImage(_image);
            showConfirmation(_title, _message, _onClickYes, _onClickNo, _customYesText, _customNoText);
        }

        /// <summary>
        /// A null sprite hides the image object, so a picture from a previous showing does not stay
        /// visible.
        /// </summary>
        private void updatePhotoImage(Sprite _image)
        {
            if (_image != null)
            {
                photoImg.sprite = _image;
                photoImg.gameObject.SetActive(true);
            }
            else
            {
                photoImg.gameObject.SetActive(false);
            }
        }

        public void showConfirmationYesOnly(string _title, string _message, string _yesText, Sprite _image = null, Action _onClickYes = null)
        {
            updatePhotoImage(_image);
            base.showConfirmationYesOnly(_title, _message, _yesText, _onClickYes);
        }
    }
}
