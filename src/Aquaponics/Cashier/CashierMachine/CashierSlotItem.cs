/*
 * One row of the cashier item list, showing the name, quantity, unit price and line total.
 */
using RENNOVIA.utils;
using Quantum.Core.Objects;
using Quantum.Seed.Facades;
using TMPro;
using UnityEngine;

namespace Aquaponics.Cashier.CashierMachine
{
    public class CashierSlotItem : MonoObject
    {
        [SerializeField]
        private TMP_Text name_txt;
        [SerializeField]
        private TMP_Text quantity_txt;
        [SerializeField]
        private TMP_Text price_txt;
        [SerializeField]
        private TMP_Text summary_txt;

        public void setDisplay(string _name, int _qty, int _price)
        {
            name_txt.SetText(_name.translate());
            quantity_txt.SetText(_qty.ToString());
            price_txt.SetText(StringUtil.getFormattedMoney(_price, false));

            // The line total is quantity times unit price; 3 at 25 shows 75.
            int _sum = _qty * _price;

            summary_txt.SetText(StringUtil.getFormattedMoney(_sum, false));
        }
    }
}
