/*
 * A modal panel listing a growbed's commodity history. showGrowbedAnalytics stores an optional
 * callback, clears the old rows, spawns one GrowbedAnalyticsUIItem per analytics entry, toggles
 * the empty-message container and shows the view. onShow adds the OpenGlobalConfirmation player
 * state and fills the translated labels. onHide removes that state and then runs the stored
 * callback. The view hides itself in onStart.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Aquaponics.Commodity;
using Aquaponics.InteractableGrowbed;
using Aquaponics.Player;
using Quantum.Core.Common;
using Quantum.Core.View;
using Quantum.Seed.Modules.Language;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Aquaponics.GrowbedAnalytics
{
    public class GrowbedAnalyticsUIView : CanvasView
    {
        [SerializeField] private TextMeshProUGUI title_txt;
        [SerializeField] private TextMeshProUGUI okButton_txt;
        [SerializeField] private Button ok_btn;
        [SerializeField] private TextMeshProUGUI contentTitle_txt;
        [SerializeField] private Transform contentContainer;
        [SerializeField] private Transform emptyContainer;
        [SerializeField] private GrowbedAnalyticsUIItem itemPrefab;

        /// <summary>
        /// Overwritten on every show; it may be null.
        /// </summary>
        private Action onHideAction;

        private TextMeshProUGUI emptyContainer_txt;

        protected override void onStart()
        {
            base.onStart();
            if (emptyContainer != null)
                emptyContainer_txt = emptyContainer.GetComponentInChildren<TextMeshProUGUI>(true);
            hide();
        }

        public void showGrowbedAnalytics(IInteractableGrowbed _growbed, Action _onHideAction = null)
        {
            onHideAction = _onHideAction;
            
            var analyticsTransients = _growbed.getCommodityAnalyticsData();
            // Destroy is deferred to the end of the frame, so the old rows stay as children next
            // to the new ones until then.
            clearItems();
            spawnItems(analyticsTransients);
            refreshEmptyInfoContainer(analyticsTransients);

            show();
        }

        private void refreshEmptyInfoContainer(List<ICommodityAnalyticsTransient> _analyticsTransients)
        {
            if (emptyContainer != null)
                emptyContainer.gameObject.SetActive(_analyticsTransients.Count <= 0);
        }

        private void clearItems()
        {
            for (int i = contentContainer.childCount - 1; i >= 0; i--)
                Destroy(contentContainer.GetChild(i).gameObject);
        }

        private void spawnItems(List<ICommodityAnalyticsTransient> _analyticsTransients)
        {
            for (int i = 0; i < _analyticsTransients.Count; i++)
            {
                var analyticsTransient = _analyticsTransients[i];
                
                var item = Instantiate(itemPrefab, contentContainer);
                item.setData(analyticsTransient);
            }
        }

        protected override void onShow()
        {
            // The player state is added before the labels are set, and onHide removes it again.
            Player.PlayerStateManager.getInstance().addActiveState(EPlayerState.OpenGlobalConfirmation);
            
            title_txt.SetText(LangKey.GROWBED_ANALYTICS.translate());
            okButton_txt.SetText(LangKey.OK.translate());
            contentTitle_txt.SetText(LangKey.COMMODITY_HISTORY.translate());

            if (emptyContainer_txt != null)
                emptyContainer_txt.SetText(LangKey.GROWBED_ANALYTICS_IS_EMPTY.translate());
            
            base.onShow();
        }

        protected override void onHide()
        {
            base.onHide();
            // The player state is removed before the callback runs, so the callback sees the
            // panel's state already cleared.
            Player.PlayerStateManager.getInstance().removeActiveState(EPlayerState.OpenGlobalConfirmation);
            
            onHideAction?.Invoke();
        }
    }
}
