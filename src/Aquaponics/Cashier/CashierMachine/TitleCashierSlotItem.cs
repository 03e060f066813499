/*
 * Fills the four header labels of a cashier item list (name, quantity, price and summary),
 * treating each given string as a translation key.
 */
using Quantum.Core.Common;
using Quantum.Core.Data.Persistent;
using Quantum.Core.Objects;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Aquaponics.Cashier.CashierMachine
{
    public class TitleCashierSlotItem : MonoObject
    {
        [SerializeField] private TMP_Text name_txt = null;

        [SerializeField] private TMP_Text quantity_txt = null;

        [SerializeField] private TMP_Text price_txt = null;

        [SerializeField] private TMP_Text summary_txt = null;

        /// <summary>
        /// Each argument is translated separately, so callers pass keys rather than display text;
        /// the labels do not update again on a language change unless this is called again.
        /// </summary>
        public void setTitle(string _name, string _qty, string _price, string _summary)
        {
            name_txt.SetText(LangExtension.translate(_name));
            quantity_txt.SetText(LangExtension.translate(_qty));
            price_txt.SetText(LangExtension.translate(_price));
            summary_txt.SetText(LangExtension.translate(_summary));
        }
    }
}
