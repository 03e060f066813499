/*
 * Shows the store's chapter level as translated text and its progress as an image fill. setLevel
 * stores both values and then redraws both widgets; a language change redraws only the text, using
 * the stored level.
 */
using Quantum.Core.Common;
using Quantum.Core.Objects;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Aquaponics.Cashier.CashierMachine
{
    public class StoreLevel : MonoObject, ILangSubscriber
    {
        [SerializeField] private TMP_Text storeLevel_txt = null;
        [SerializeField] private Image levelBar_img = null;

        int level = 0;
        float progressBar = 0f;
        
        public void refreshTranslatedTexts()
        {
            updateLevelText();
        }

        /// <summary>
        /// The progress value goes straight into Image.fillAmount, which Unity clamps to the 0 to 1
        /// range, so 0.5 fills half the bar.
        /// </summary>
        public void setLevel(int _level, float _progressBar)
        {
            this.level = _level;
            this.progressBar = _progressBar;

            updateLevelBar();
            updateLevelText();
        }

        private void updateLevelBar()
        {
            levelBar_img.fillAmount = this.progressBar;
        }

        private void updateLevelText()
        {
            // The placeholder is replaced after translation, so each translation must keep
            // "{LEVEL}" in it; level 4 gives "CHAPTER 4" before upper-casing.
            string text = LangExtension.translate("CHAPTER {LEVEL}").Replace("{LEVEL}", this.level.ToString()).ToUpper();
            storeLevel_txt.SetText(text);
        }
    }
}
