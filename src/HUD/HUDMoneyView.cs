/*
 * Shows the store balance on the HUD under a translated, upper-cased title. The panel hides itself
 * in onStart and reappears on the first setDisplayMoney call, which also writes the formatted
 * amount; language changes rewrite only the title.
 */
using UnityEngine;
using RENNOVIA.utils;
using Quantum.Core.View;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using TMPro;

namespace HUD
{
    public class HUDMoneyView : CanvasView, ILangSubscriber
    {
        [SerializeField] private TMP_Text title_txt;
        [SerializeField] private TMP_Text money_txt;

        protected override void onAwake()
        {
            base.onAwake();
            Seed.Lang.subscribe(this);
        }

        protected override void onStart()
        {
            base.onStart();
            // The title is written before hiding, so it is already in place when the panel is
            // first activated.
            updateTitleText();
            gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            Seed.Lang.unsubscribe(this);
        }

        public void setDisplayMoney(int _money)
        {
            // Each call activates the panel if needed, so callers need no separate show step
            // before passing the balance.
            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);
            }

            money_txt.SetText(StringUtil.getFormattedMoney(_money, false));
        }

        //---------------------------
        // ILangSubscriber
        //---------------------------

        public void refreshTranslatedTexts()
        {
            updateTitleText();
        }

        private void updateTitleText()
        {
            // The text is translated first and then upper-cased, so the lookup uses the mixed-case
            // key.
            title_txt.SetText("Store Balance".translate().ToUpper());
        }
    }
}
