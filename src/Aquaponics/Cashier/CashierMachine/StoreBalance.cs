/*
 * Shows the store's money in a text field and keeps a translated, upper-cased "Store Balance"
 * title; the title is rebuilt whenever the language system calls refreshTranslatedTexts.
 */
using Quantum.Core.Common;
using Quantum.Core.Objects;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using RENNOVIA.utils;
using TMPro;
using UnityEngine;

namespace Aquaponics.Cashier.CashierMachine
{
    public class StoreBalance : MonoObject, ILangSubscriber
    {
        [SerializeField] private TMP_Text title_txt = null;
        [SerializeField] private TMP_Text money_txt = null;
        
        public void setDisplayMoney(int _money)
        {
            // The amount is formatted by StringUtil.getFormattedMoney with its flag set to false,
            // not by plain ToString.
            money_txt.SetText(StringUtil.getFormattedMoney(_money, false));
        }
        
        public void refreshTranslatedTexts()
        {
            updateTitleText();
        }

        /// <summary>
        /// The title is translated first and then upper-cased, so it comes out in capitals in every
        /// language.
        /// </summary>
        private void updateTitleText()
        {
            title_txt.SetText(LangExtension.translate("Store Balance").ToUpper());
        }
    }
}
