/*
 * One numpad key whose button label is its key string; a click plays a sound and passes this key
 * to the callback given in init.
 */
using System;
using Quantum.Seed.Extensions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Aquaponics.Cashier.CreditCardMachine
{
    public class NumPad : MonoBehaviour
    {
        [SerializeField]
        private string key;
        [SerializeField]
        private Button numpad_btn;

        private Action<NumPad> onNumpadClicked;

        private void Awake()
        {
            numpad_btn.OnClick(onClickKeyPad, true, "Sounds/SFX/SFX_PinBip");
            numpad_btn.GetComponentInChildren<TMP_Text>().SetText(key);
        }

        public void init(Action<NumPad> _onNumpadClicked)
        {
            onNumpadClicked = _onNumpadClicked;
        }
        private void onClickKeyPad()
        {
            // Clicks before init are ignored because no callback is stored yet.
            onNumpadClicked?.Invoke(this);
        }

        public string getKey()
        {
            return key;
        }
    }
}
