/*
 * One labelled money figure on the cashier screen, with a title, a formatted price and a tinted
 * background, shown or hidden as a whole.
 */
using RENNOVIA.utils;
using Quantum.Core.Objects;
using Quantum.Seed.Facades;
using UnityEngine;
using UnityEngine.UI;

namespace Aquaponics.Cashier.CashierMachine
{
    public class CashierPriceItem : MonoObject
    {
        [SerializeField]
        private Image background;
        [SerializeField]
        private TMPro.TMP_Text title_txt;
        [SerializeField]
        private TMPro.TMP_Text price_txt;

        protected override void onAwake()
        {
            base.onAwake();

            // Falls back to the first Image in the children when none is assigned;
            // setBackgroundColor skips tinting if this still finds none.
            if (background == null)
            {
                background = GetComponentInChildren<Image>();
            }
        }
        
        public void setPrice(int _price)
        {
            price_txt.SetText(StringUtil.getFormattedMoney(_price, false));
        }

        public void setPriceColor(Color _color)
        {
            price_txt.color = _color;
        }
        public void setTitle(string _title)
        {
            // The title is translated here even when the caller has already translated it.
            title_txt.SetText(_title.translate());
        }

        public void setBackgroundColor(Color _color)
        {
            if (background != null)
                background.color = _color;
        }

        public void show()
        {
            gameObject.SetActive(true);
        }

        public void hide()
        {
            gameObject.SetActive(false);
        }
    }
}
