/*
 * Popup through which a player edits one item's selling price. showPopup stores the IPriceTagData
 * and the listener, fills the icon, title and input widgets, then shows the canvas. On submit it
 * writes the chosen value back into the data, notifies the listener and hides. Special commodities
 * are shown at SPECIAL_MULTIPLIER times their stored value and divided back on submit, so the data
 * keeps the base price. Translated texts are refreshed on language change through the subscription
 * made in onStart.
 */
using System;
using Quantum.Core.View;
using Quantum.Seed.Extensions;
using Quantum.Seed.Modules.Language;
using UnityEngine;
using TMPro;
using Quantum.Seed.Facades;

using UnityEngine.UI;

namespace Aquaponics.PriceTag
{
    public class EditPriceTagView : CanvasView, ILangSubscriber
    {
        /// <summary>
        /// Used both to scale the shown values and to divide the submitted value. For a special
        /// item stored at 15, the inputs show 30.
        /// </summary>
        public static int SPECIAL_MULTIPLIER = 2;
        public static string SPECIAL_MARK_NAME =  "";
        
        [SerializeField]
        private Image icon_img;

        [SerializeField]
        TMP_Text title_txt;

        [SerializeField]
        PriceTagInput priceTagInput;

        [SerializeField]
        Tablet.SingleStepperNumberWithInput priceTagInputStepper;
        
        [SerializeField]
        Button submit_btn;

        [SerializeField]
        Button close_btn;

        [SerializeField]
        TMP_Text infoPrice_txt;
        
        [SerializeField]
        TMP_Text updatePrice_txt;
        
        private IListenerEditPriceTag listener;

        private IPriceTagData data;
        
        void setListenerEditPriceTag(IListenerEditPriceTag _listener)
        {
            listener = _listener;
        }
        
        protected override void onStart()
        {
            base.onStart();

            submit_btn.OnClick(onClickSubmit);
            close_btn.OnClick(onClickClose);

            infoPrice_txt.gameObject.SetActive(false);

            if (priceTagInputStepper != null)
            {
                priceTagInputStepper.setTitleText("Selling Price ($)".translate());
            }
            
            Seed.Lang.subscribe(this);

            // Hidden once set up; it becomes visible only through showPopup.
            hide();
        }
        
        private void OnDestroy()
        {
            Seed.Lang.unsubscribe(this);
        }

        public void showPopup(IPriceTagData _data, IListenerEditPriceTag _listener)
        {
            // Data is stored before updateDisplay runs, because updateDisplay returns without
            // changes when data is null.
            data = _data;
            setListenerEditPriceTag(_listener);
            updateDisplay();
            refreshTranslatedTexts();
            
            show();
        }

        void updateDisplay()
        {
            if (data == null)
            {
                return;
            }

            icon_img.sprite = data.getIcon();
            title_txt.SetText(data.getName().translate() + (data.isCommoditySpecial() ? SPECIAL_MARK_NAME : ""));

            if (data.isCommoditySpecial())
            {
                // A step of 2 keeps the doubled value even, so the division on submit is exact. A
                // typed 31 snaps to 30 in PriceTagInput and is stored as 15.
                priceTagInput?.setSliderIncrementalValue(2);
                priceTagInput?.init(data.getMinValue() * SPECIAL_MULTIPLIER, data.getMaxValue() * SPECIAL_MULTIPLIER,
                    data.getCurrentValue() * SPECIAL_MULTIPLIER);

                if (priceTagInputStepper != null)
                {
                    priceTagInputStepper.setIncrementalValue(2);
                    // The stepper's range is fixed at 1 to 9999. Unlike priceTagInput, it does not
                    // follow the data's minimum and maximum.
                    priceTagInputStepper.setMinMaxValue(1, 9999);
                    priceTagInputStepper.setNumber(data.getCurrentValue() * SPECIAL_MULTIPLIER);
                }
                
                infoPrice_txt.gameObject.SetActive(true);
            }
            else
            {
                priceTagInput?.setSliderIncrementalValue(1);
                priceTagInput?.init(data.getMinValue(), data.getMaxValue(), data.getCurrentValue());
                if (priceTagInputStepper != null)
                {
                    priceTagInputStepper.setIncrementalValue(1);
                    priceTagInputStepper.setMinMaxValue(1, 9999);
                    priceTagInputStepper.setNumber(data.getCurrentValue());
                }

                infoPrice_txt.gameObject.SetActive(false);
            }
        }
        
        void onClickSubmit()
        {
            // The first active input supplies the value. If neither is active, 0 is submitted.
            int value = 0;
            if (priceTagInput != null && priceTagInput.gameObject.activeSelf )
            {
                value = priceTagInput.getCurrentValue();
            }
            else if (priceTagInputStepper != null && priceTagInputStepper.gameObject.activeSelf)
            {
                value = priceTagInputStepper.getNumber();
            }
            
            if (data.isCommoditySpecial())
            {
                // This is integer division: a stepper value of 31 on a special item is stored as
                // 15.
                value = value / SPECIAL_MULTIPLIER;
            }
            
            data.setCurrentValue(value);
            listener?.EditPriceTag_OnSubmitted(data);
            hide();
        }

        void onClickClose()
        {
            listener?.EditPriceTag_OnClosed();
            hide();
        }

        public void refreshTranslatedTexts()
        {
            priceTagInput?.refreshTranslatedTexts();
            if (priceTagInputStepper != null)
            {
                priceTagInputStepper.setTitleText("Selling Price ($)".translate());
            }
            
            updatePrice_txt.SetText("Update Price".translate());
            // The placeholder is replaced after translation, so a translated text must keep
            // {SPECIAL_MARK} for the mark to appear.
            infoPrice_txt.text = "{SPECIAL_MARK}  2x the price of regular commodities".translate().Replace("{SPECIAL_MARK}", SPECIAL_MARK_NAME);
        }
    }
}
