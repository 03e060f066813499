/*
 * One clickable inventory cell. setSlot shows an icon, a name and either a stack count or a price,
 * and a button click reports the slot's id through the callback set by setOnClickSlotId. The id
 * stays -1 until setSlot runs, and no callback is invoked until one is registered.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace RENNOVIA.InventoryView
{
    public class InventorySlot : MonoBehaviour
    {
        [SerializeField] private Image icon_img;
        [SerializeField] private Image selected_img;
        [SerializeField] private TMP_Text value_txt;
        [SerializeField] private TMP_Text itemName_txt;
        [SerializeField] private Button action_btn;
        [SerializeField] private GameObject value_container;
        [SerializeField] private GameObject itemNameContainer;

        private readonly Color selectedColor = new(0.2509804f, 0.4823529f, 0.4470588f, 1);
        private readonly Color unselectedColor = new(0.2901961f, 0.2941177f, 0.2980392f, 1);

        private Action<int> onClickIdSlot;
        private int idSlot = -1;

        void Awake()
        {
            action_btn.onClick.AddListener(onClickActionBtn);
            selected_img.gameObject.SetActive(false);
        }

        private void onClickActionBtn()
        {
            onClickIdSlot?.Invoke(idSlot);
        }

        public void setOnClickSlotId(Action<int> _onClickIdSlot)
        {
            this.onClickIdSlot = _onClickIdSlot;
        }

        public void setSlot(int _idSlot, Sprite _icon, string _itemName, int _itemCount, int _price)
        {
            idSlot = _idSlot;
            icon_img.sprite = _icon;
            icon_img.color = Color.white;
            // A null icon hides the image instead of showing an empty sprite.
            icon_img.gameObject.SetActive(_icon != null);
            itemName_txt.text = _itemName;
            updateSlot(_itemCount, _price);
             value_container.gameObject.SetActive(true);
            itemNameContainer.gameObject.SetActive(true);
        }

        private void updateSlot(int _value, int _price)
        {
            // A count of zero or less shows the price instead. Count 0 with price 1250 gives "$
            // 1,250", while count 3 gives "x3".
            if(_value <= 0)
            {
                value_txt.text = getFormattedMoney(_price);
                return;
            }
            value_txt.text = "x" + _value;
        }

        string getFormattedMoney(int _money)
        {
            // The invariant culture keeps comma grouping and no decimals whatever the device
            // locale is.
            return "$ " + string.Format(CultureInfo.InvariantCulture, "{0:n0}", _money);
        }
    }
}
