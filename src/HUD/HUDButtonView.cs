/*
 * Shows a HUD prompt telling the player to press TAB, kept hidden until setDisplayButton is
 * called. It registers with the language module on awake and unregisters on destroy, so each
 * language change rewrites the prompt through refreshTranslatedTexts.
 */
using Quantum.Core.View;
using TMPro;
using UnityEngine;

using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;

namespace HUD
{
    public class HUDButtonView : CanvasView, ILangSubscriber
    {
        [SerializeField] private GameObject tabLegend_img;
        [SerializeField] private TMP_Text tabletLegend_txt;

        protected override void onAwake()
        {
            base.onAwake();
            Seed.Lang.subscribe(this);
        }

        private void OnDestroy()
        {
            Seed.Lang.unsubscribe(this);
        }

        protected override void onStart()
        {
            base.onStart();
            // The object is hidden first and the text is still filled in, so the prompt is already
            // translated when setDisplayButton first shows it.
            gameObject.SetActive(false);
            refreshTranslatedTexts();
        }

        public void setDisplayButton()
        {
            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);
            }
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
            // The translated template keeps its {BUTTON} placeholder, which is replaced after
            // translation, giving "Press [TAB]" for the untranslated template.
            tabletLegend_txt.text = "Press {BUTTON}".translate().Replace("{BUTTON}", "[TAB]");
        }
    }
}
