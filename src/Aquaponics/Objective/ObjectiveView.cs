/*
 * A canvas panel listing objectives, with one ObjectiveItem created for each entry in the list it
 * is given. updateItems stores the list and rebuilds every row. A language change rebuilds the
 * rows from the stored list and re-translates the header. Each row shows progress against its
 * target; once the target is reached, a claim prompt replaces the progress and the row blinks. The
 * panel starts hidden and subscribes to language changes on start.
 */
using System.Collections.Generic;
using Quantum.Core.Common;
using Quantum.Core.View;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using TMPro;
using UnityEngine;

namespace Aquaponics.Objective
{
    public class ObjectiveView : CanvasView, IObjectiveView, ILangSubscriber
    {
        [SerializeField] private Transform container = null;
        [SerializeField] private ObjectiveItem objectiveItemPrefab = null;
        [SerializeField] private TMP_Text headerTitleText = null;

        private List<IObjectiveViewData> currentObjectives = new ();

        #region Event

        protected override void onStart()
        {
            base.onStart();
            // Starts hidden; another caller such as ObjectivePlotTreeMediator has to show it.
            this.hide();
            
            Seed.Lang.subscribe(this);
            refreshTranslatedTexts();
        }
        
        private void OnDestroy()
        {
            Seed.Lang.unsubscribe(this);
        }

        #endregion


        #region API

        public void updateItems(List<IObjectiveViewData> _objectiveViewDatas)
        {
            // Keeps the list, without copying it, so a language change can rebuild the same rows.
            currentObjectives = _objectiveViewDatas;
            clearItems();
            deployItems();
        }

        #endregion


        private void deployItems()
        {
            foreach (var objectiveData in currentObjectives)
            {
                var newItem = Instantiate(objectiveItemPrefab, container);
                
                var currentAmount = objectiveData.getProgress();
                var targetAmount = objectiveData.getTarget();
                
                // The template is translated before the numbers are filled in; 3 of 5 fills
                // "{PROGRESS}" with 3 and "{TARGET}" with 5.
                var progressText = LangExtension.translate(LangKey.PROGRESS_TO_TARGET)
                    .Replace("{PROGRESS}", currentAmount.ToString())
                    .Replace("{TARGET}", targetAmount.ToString());

                var isDone = false;
                
                // Reaching or passing the target (5 of 5, or 6 of 5) shows the claim prompt and
                // makes the row blink.
                if (currentAmount >= targetAmount)
                {
                    progressText = LangExtension.translate(LangKey.TAB_TO_CLAIM);
                    isDone = true;
                }

                newItem.setInfo(LangExtension.translate(objectiveData.getTitle()), progressText, isDone);
            }
        }

        private void clearItems()
        {
            // Counts down from the last child; Unity's Destroy takes effect at the end of the
            // frame, so the old rows go away after the new ones are added.
            for (int i = container.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(container.GetChild(i).gameObject);
            }
        }

        #region Language Refresh

        public void refreshTranslatedTexts()
        {
            clearItems();
            deployItems();
            this.headerTitleText.SetText(LangExtension.translate(LangKey.OBJECTIVES));
        }

        #endregion
    }

    /// <summary>
    /// Translation keys that also contain TextMeshPro rich-text tags for colour and size, with
    /// placeholders that ObjectiveView fills in after translation.
    /// </summary>
    class LangKey
    {
        public const string OBJECTIVES = "OBJECTIVES";

        public const string TAB_TO_CLAIM = "<color=#E8D181>[TAB] to claim</color>";

        public const string PROGRESS_TO_TARGET = "<color=#81D3E8>{PROGRESS}</color><size=8>/{TARGET}</size>";
    }
}
