/*
 * Drives the crosshair and interaction prompt for a focused item. showInteraction picks a message
 * and crosshair tint from the distance to the item, hideInteraction clears them, and
 * setValueInteractionBar sets the fill of a progress image. Two images take turns as the
 * crosshair: a dot image and a ring image. setVisibilityInteractionBar tweens between them with
 * LeanTween. When the tween completes, setVisibilityBar swaps which image is active and restores
 * the sizes, sprite and colour captured in onAwake.
 */
using QFSW.QC;
using Quantum.Core.View;
using UnityEngine;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;

namespace Quantum.Seed.Modules.FocusItemInteraction
{
    public class FocusItemInteractionView : CanvasView
    {
        [SerializeField] private Transform interaction;
        [SerializeField] private TMPro.TMP_Text interaction_txt;

        [SerializeField] private Image crosshair_img;
        [SerializeField] private Image crosshair_value;
        [SerializeField] private Image crosshairHome_img;

        [SerializeField] private Sprite dotCrosshair;
        [SerializeField] private Sprite ringCrosshair;

        private readonly Color defaultColorHome = Color.white;

        /// <summary>
        /// This colour is fully transparent, so hideInteraction makes the ring crosshair invisible
        /// rather than recolouring it.
        /// </summary>
        private readonly Color defaultColor         = new Color(0f, 0f, 0f, 0f);
        private readonly Color itemActionColor      = Color.black;
        private readonly Color itemDiscoverColor    = new Color(0f, 0f, 0f, 0.68f);
        private          float maxValBarWidth;
        private          Vector2 ringCrosshairSize;
        private          Vector2 dotCrosshairSize;

        /// <summary>
        /// Past this distance, showInteraction shows an empty message and leaves the crosshair
        /// colour as it was.
        /// </summary>
        private const float MIN_ITEM_DISCOVER_DISTANCE = 10f;

        protected override void onAwake()
        {
            base.onAwake();
            // This scales the bar fill; at 1 the value passes straight through, so 0.5 gives half
            // fill.
            maxValBarWidth                 = 1f;
            crosshair_value.fillAmount     = 0;
            // Both sizes are captured once here so setVisibilityBar can undo the tweens; resizing
            // these images after Awake would be reverted on the next swap.
            ringCrosshairSize              = crosshair_img.rectTransform.sizeDelta;
            dotCrosshairSize               = crosshairHome_img.rectTransform.sizeDelta;
        }

        protected override void onStart()
        {
            base.onStart();
            hideInteraction();
        }

        public void showInteraction
        (
            float _distance,
            float _minimumDistance,
            string _objectName, 
            string _discoverMessage = "",
            string _takeMessage     = ""
        )
        {
            var _message = "";

            // Example with _minimumDistance 2: distance 1.5 shows the take message in black, 6
            // shows the discover message at 0.68 alpha, and 12 shows an empty message. The take
            // branch is checked first, so a minimum above 10 still gives the take message.
            if (_distance <= _minimumDistance)
            {
                _message = _takeMessage;
                crosshair_img.color = itemActionColor;
            }
            else if (_distance <= MIN_ITEM_DISCOVER_DISTANCE)
            {
                _message = _discoverMessage;
                crosshair_img.color = itemDiscoverColor;
            }
            
            // The prompt object is activated even when the message is empty.
            showInteractionMessage(_message);
        }

        public void showInteractionMessage(string _message)
        {
            interaction_txt.text = _message;

            interaction.gameObject.SetActive(true);
        }

        public void hideInteraction()
        {
            crosshair_img.color = defaultColor;
            interaction.gameObject.SetActive(false);
        }
        
        public void setValueInteractionBar(float _val)
        {
            crosshair_value.fillAmount = _val * maxValBarWidth;
        }
        
        public void showCrosshair(string _type = "[Home,Outdoor]")
        {
            // This switches straight to the dot image and hides the ring image, with no tween.
            crosshairHome_img.gameObject.SetActive(true);
            crosshair_img.gameObject.SetActive(false);
        }
        
        public void setVisibilityInteractionBar(bool _visibility)
        {
            // The fill is reset before either tween, so the bar starts empty whichever way it
            // switches.
            crosshair_value.fillAmount = 0;
            if(_visibility)
            {
                // The dot image takes on the ring sprite in black and grows to the ring's current
                // size over 0.2 s; then the real ring image is swapped in.
                crosshairHome_img.sprite = ringCrosshair;
                crosshairHome_img.color  = itemActionColor;
                crosshairHome_img.rectTransform.LeanSize(crosshair_img.rectTransform.sizeDelta, 0.2f)
                    .setOnComplete(() => setVisibilityBar(true));
            }
            else
            {
                // The ring image shrinks to the dot's size over 0.15 s before the swap back to the
                // dot.
                crosshair_img.rectTransform.LeanSize(dotCrosshairSize, 0.15f)
                    .setOnComplete(() => setVisibilityBar(false));
            }
        }

        private void setVisibilityBar(bool _visibility)
        {
            crosshair_img.gameObject.SetActive(_visibility);
            crosshairHome_img.gameObject.SetActive(!_visibility);
            
            // Restoring both sizes and the dot's look after the swap leaves each image ready for
            // the next tween in either direction.
            crosshair_img.rectTransform.sizeDelta = ringCrosshairSize;
            crosshairHome_img.rectTransform.sizeDelta = dotCrosshairSize;
            crosshairHome_img.sprite              = dotCrosshair;
            crosshairHome_img.color               = defaultColorHome;
        }
    }    
}
