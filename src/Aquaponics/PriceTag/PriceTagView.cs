/*
 * World-space tag showing a title, a formatted price and a per-unit quantity label. setPriceTag
 * stores the title and the special flag. A language change can then rebuild the title and unit
 * texts without the price being passed again.
 */
using Quantum.Core.View;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using UnityEngine;
using TMPro;
using RENNOVIA.utils;

namespace Aquaponics.PriceTag
{
    public class PriceTagView : CanvasView, IPriceTagView, ILangSubscriber
    {
        [SerializeField]
        TMP_Text title_txt;
        
        [SerializeField]
        TMP_Text price_txt;
        
        [SerializeField]
        TMP_Text qty_txt;
        
        string title;

        bool isSpecial;
        protected override void onStart()
        {
            base.onStart();
            
            Seed.Lang.subscribe(this);
        }

        public void refreshTranslatedTexts()
        {
            updateTextLanguage();
        }

        void updateTextLanguage()
        {
            string titleText = title.translate().ToUpper();
            // Special items get a star sprite appended after the upper-cased, translated title.
            title_txt.SetText(titleText + (isSpecial ? " <sprite name=\"aqs_star\">" : ""));
            string qtyText = '/' + LangKey.QTY.translate();
            qty_txt.SetText(qtyText);
        }

        public void setPriceTag(string _title, int _price, bool _isSpecial)
        {
            title = _title;
            isSpecial = _isSpecial;
            if (_price >= 0)
            {
                // The factor 2 is written here directly, separate from
                // EditPriceTagView.SPECIAL_MULTIPLIER, so a base price of 15 shows as 30. Zero is
                // formatted like any other price; only a negative price shows a dash.
                _price *= _isSpecial ? 2: 1;
                price_txt.SetText(StringUtil.getFormattedMoney(_price));
            }
            else
            {
                price_txt.SetText("-");
            }
            
            
            updateTextLanguage();
        }
    }
}
