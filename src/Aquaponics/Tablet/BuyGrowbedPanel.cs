/*
 * Lists buyable growbed types as tablet items and buys one on click. onStart awaits the database
 * load into growbeds. refreshPanel then either builds one item per type in order of required
 * chapter, or, once items exist, only updates their lock state and displayed money in place. A
 * click compares the player's money with the base price and shows a failure dialog if it is short.
 * Otherwise it notifies the optional onBuyGrowbed callback, buys through PlayerGrowbedMediator and
 * refreshes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Aquaponics.AquaponicsGrowbed;
using Aquaponics.Box.Data;
using Aquaponics.Market;
using Aquaponics.Player;
using Aquaponics.PlayerGrowbed;
using Aquaponics.PlotTreeMediator;
using Aquaponics.Rack.Data;
using Aquaponics.Tablet;
using Cinemachine;
using Quantum;
using Quantum.Core;
using Quantum.Core.Common;
using Quantum.Core.Objects;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using Quantum.Seed.Modules.PlotTree;
using Quantum.UI;
using Quantum.UI.Confirmation;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Aquaponics.Tablet
{
    public class BuyGrowbedPanel : MonoObject, ITabletPanelView, ILangSubscriber
    {
        [Header("Reference Database")]
        [SerializeField] DatabaseAquaponicsGrowbed databaseGrowbed = null;

        [Header("Reference Object")]
        [SerializeField] GameObject growbedSingleItem = null;

        /// <summary>
        /// Parent transform that receives the instantiated item prefabs and whose children
        /// clearAllObjectInContent destroys.
        /// </summary>
        [SerializeField] GameObject contentItem = null;
        [SerializeField] GameObject panelBlocker = null;

        /// <summary>
        /// Optional listener given the type id of each purchase; when null the purchase still goes
        /// ahead after a warning.
        /// </summary>
        Action<int> onBuyGrowbed;

        /// <summary>
        /// Empty until the async load in onStart finishes, so a refreshPanel call before then
        /// builds no items.
        /// </summary>
        List<AquaponicsGrowbedPersistent> growbeds = new List<AquaponicsGrowbedPersistent>();
        /// <summary>
        /// Acts as the "already built" flag for refreshPanel: empty means rebuild, non-empty means
        /// update in place.
        /// </summary>
        List<SingleBuyGrowbedItem> buyGrowbedItems = new List<SingleBuyGrowbedItem>();

        async Task refreshSystem()
        {
            await databaseGrowbed.load();

            growbeds = databaseGrowbed.getPersistentList();
        }

        protected override async void onStart()
        {
            base.onStart();
            // onStart is async void, so Unity carries on before this await completes and other
            // callers may still find growbeds empty.
            await refreshSystem();
        }

        private void clearAllObjectInContent()
        {
            // Unity's Destroy defers removal to the end of the frame, so childCount and
            // GetChild(i) stay stable through this loop.
            int childCount = contentItem.transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                Destroy(contentItem.transform.GetChild(i).gameObject);
            }
            buyGrowbedItems = new List<SingleBuyGrowbedItem>();
        }

        private void initiateBuyGrowbedItem()
        {
            int currentSystemMoney = getCurrentSystemMoney();
            var sortedList = sortGrowbedsByChapter();
            foreach (var growbed in sortedList)
            {
                // To prevent item with plot tree that not yet reach;
                if (databaseGrowbed.getRequiredChapterToUnlock(growbed.getId()) > 12)
                    continue;

                // Example: a type requiring chapter 13 is skipped above and gets no item; one
                // requiring chapter 3 gets an item that stays locked while the latest chapter is
                // 2.
                BuyGrowbedState growbedState = getBuyGrowbedStateByChapter(growbed.getId());
                // updateAppearance is called only after data, state and money are set; the click
                // handler is wired last.
                SingleBuyGrowbedItem growbedItem = Instantiate(growbedSingleItem, contentItem.transform).GetComponent<SingleBuyGrowbedItem>();
                growbedItem.initializeData(growbed.getId(), databaseGrowbed);
                growbedItem.setState(growbedState);
                growbedItem.setCurrentSystemMoney(currentSystemMoney);
                growbedItem.updateAppearance();
                growbedItem.setOnClickBuyGrowbedAction(onClickBuyGrowbed);
                buyGrowbedItems.Add(growbedItem);
            }
        }

        private List<AquaponicsGrowbedPersistent> sortGrowbedsByChapter()
        {
            // OrderBy is stable, so required chapters 3, 1, 3 come out as 1, 3, 3 with both
            // chapter-3 types in database order.
            var sortedList = growbeds.OrderBy(x => databaseGrowbed.getRequiredChapterToUnlock(x.getId())).ToList();
            return sortedList;
        }

        private int getCurrentSystemMoney()
        {
            // Developer Mode
            if (Seed.Player is null)
            {
                // Without a player object the items are shown against this fixed balance.
                return 2500;
            }
            int currentSystemMoney = Seed.Player.toHFS().getMoney();
            return currentSystemMoney;
        }

        private BuyGrowbedState getBuyGrowbedState(int _idPersistent)
        {
            bool isLocked = false;

            if (PlayerGrowbedMediator.getInstance() != null)
            {
                isLocked = PlayerGrowbedMediator.getInstance().isGrowbedLocked(_idPersistent);
            }

            return isLocked ? BuyGrowbedState.LOCKED : BuyGrowbedState.UNLOCKED;
        }

        private BuyGrowbedState getBuyGrowbedStateByChapter(int _idPersistent)
        {
            // Stays unlocked when PlotTreeMediatorHFS has no instance, although the chapter itself
            // is read from the PlotTreeSystem singleton.
            bool isLocked = false;

            if (PlotTreeMediatorHFS.getInstance() != null)
            {
                int currentChapter = Singleton<PlotTreeSystem>.getInstance().getLatestChapterNumber();
                int growbedChapterToUnlock = databaseGrowbed.getRequiredChapterToUnlock(_idPersistent);
                // Strict comparison: latest chapter 3 unlocks a type requiring 3 and locks one
                // requiring 4.
                isLocked = (currentChapter < growbedChapterToUnlock);
            }

            return isLocked ? BuyGrowbedState.LOCKED : BuyGrowbedState.UNLOCKED;
        }

        public void refreshPanel()
        {
            int currentSystemMoney = getCurrentSystemMoney();
            // Also true when the load had not finished or every type needed a chapter above 12, so
            // such a panel retries a full rebuild on each call.
            if (buyGrowbedItems.Count == 0)
            {
                clearAllObjectInContent();
                initiateBuyGrowbedItem();
                return;
            }

            // Money is read once above and given to every item; each lock state is recomputed from
            // the current chapter.
            for (int i = 0; i < buyGrowbedItems.Count; i++)
            {
                buyGrowbedItems[i].setState(getBuyGrowbedStateByChapter(buyGrowbedItems[i].getIdGrowbedType()));
                buyGrowbedItems[i].setCurrentSystemMoney(currentSystemMoney);
                buyGrowbedItems[i].updateAppearance();
            }
        }

        private void onClickBuyGrowbed(SingleBuyGrowbedItem _selectedItem)
        {
            int selectedGrowbedPersistentId = _selectedItem.getIdGrowbedType();
            int nominal = databaseGrowbed.getBasePrice(selectedGrowbedPersistentId);
            int userMoney = Seed.Player.toHFS().getMoney();

            // Only the base price is checked, and equal money passes: 500 against a price of 500
            // proceeds.
            if (userMoney < nominal)
            {
                showMessageBalanceNotEnough();
                return;
            }

            confirmBuyGrowbed(selectedGrowbedPersistentId, nominal);
        }
        private void showMessageBalanceNotEnough()
        {
            string title = "Buy Growbed Failed".translate();
            string content = "Your balance is not enough.".translate();
            string buttonConfirmationText = "OK".translate();
            GlobalConfirmationView.getInstance().showConfirmationYesOnly(title, content, buttonConfirmationText, null);
        }

        private void confirmBuyGrowbed(int _growbedPersistentId, int _buyPrice)
        {
            // The callback runs before buyConstructionGrowbed is called, so it hears of the id
            // ahead of the purchase itself.
            if (onBuyGrowbed != null)
            {
                onBuyGrowbed.Invoke(_growbedPersistentId);
            }
            else
            {
                Debug.LogWarning("Callback OnClickBuyGrowbed is Null");
            }

            Debug.Log("Beli Growbed Tipe: " + _growbedPersistentId);

            PlayerGrowbedMediator.getInstance().buyConstructionGrowbed(_growbedPersistentId, _buyPrice);
            // Existing items are updated in place, so displayed money is read again after the
            // purchase call.
            refreshPanel();
        }

        internal void setOnBuyGrowbed(Action<int> _onBuyGrowbed)
        {
            onBuyGrowbed = _onBuyGrowbed;
        }

        public void setActive(bool _active)
        {
            refreshBlocker();
            gameObject.SetActive(_active);
        }

        private void refreshBlocker()
        {
            if (panelBlocker == null)
                return;
            panelBlocker.gameObject.SetActive(false);
        }

        private bool isPlotTreeAlreadyChapter2()
        {
            if (Singleton<PlotTreeSystem>.getInstance().isFinished())
                return true;
            foreach (var chapter in Singleton<PlotTreeSystem>.getInstance().getActiveChapters())
            {
                if (Singleton<PlotTreeSystem>.getInstance().getIdChapter(chapter) >= 2)
                    return true;
            }
            return false;
        }

        public void refreshTranslatedTexts()
        {
        }
    }
}
