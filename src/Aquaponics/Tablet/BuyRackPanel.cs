/*
 * Shows buyable rack types as tablet items and buys one of them. When a box shares the rack's key,
 * it buys a box container instead. onStart awaits the rack database load, keeping types from
 * getPersistentListWithBuyAbleType, and then caches the scene's BoxToRackMediator. refreshPanel
 * builds one item per type ordered by required chapter, or later updates existing items' lock
 * state and money. A click checks money against the base price and shows a failure dialog if
 * short. Otherwise confirmBuyRack notifies the optional callback, chooses the purchase route by
 * key lookup and refreshes.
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
    public class BuyRackPanel : MonoObject, ITabletPanelView, ILangSubscriber
    {
        [Header("Reference Database")]
        [SerializeField] DatabaseRack databaseRack = null;

        [Header("Reference Object")]
        [SerializeField] GameObject rackSingleItem = null;

        [SerializeField] GameObject contentItem = null;
        [SerializeField] GameObject panelBlocker = null;

        /// <summary>
        /// Cached on first use by getBoxToRackMediator; onStart fills it after the database load.
        /// </summary>
        BoxToRackMediator boxToRackMediator; 

        /// <summary>
        /// Optional listener given the rack type id; when null only a warning is logged.
        /// </summary>
        Action<int> onBuyRack;

        List<RackPersistent> racks = new List<RackPersistent>();
        /// <summary>
        /// Empty means refreshPanel must build items; non-empty means update them in place.
        /// </summary>
        List<SingleBuyRackItem> buyRackItems = new List<SingleBuyRackItem>();

        async Task refreshSystem()
        {
            await databaseRack.load();

            // Only rack types from getPersistentListWithBuyAbleType are offered in this panel.
            racks = databaseRack.getPersistentListWithBuyAbleType();
        }

        protected override async void onStart()
        {
            base.onStart();
            await refreshSystem();
            // Runs once the load has completed; the return value is ignored because the call only
            // fills the cache.
            getBoxToRackMediator();
        }

        private void clearAllObjectInContent()
        {
            int childCount = contentItem.transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                // Unity's Destroy is deferred to frame end, so GetChild(i) still addresses the
                // original children throughout.
                Destroy(contentItem.transform.GetChild(i).gameObject);
            }
            buyRackItems = new List<SingleBuyRackItem>();
        }

        private void initiateBuyRackItem()
        {
            int currentSystemMoney = getCurrentSystemMoney();
            var sortedList = sortRacksByChapter();
            foreach (var rack in sortedList)
            {
                // To prevent item with plot tree that not yet reach;
                if (databaseRack.getRequiredChapterToUnlock(rack.getId()) > 12)
                    continue;

                // Example: with latest chapter 4, a rack needing chapter 6 gets a locked item,
                // while one needing 13 was skipped above.
                BuyRackState rackState = getBuyRackStateByChapter(rack.getId());
                SingleBuyRackItem rackItem = Instantiate(rackSingleItem, contentItem.transform).GetComponent<SingleBuyRackItem>();
                rackItem.initializeData(rack.getId(), databaseRack);
                rackItem.setState(rackState);
                rackItem.setCurrentSystemMoney(currentSystemMoney);
                rackItem.updateAppearance();
                rackItem.setOnClickBuyRackAction(onClickBuyRack);
                buyRackItems.Add(rackItem);
            }
        }
        private List<RackPersistent> sortRacksByChapter()
        {
            // Stable ordering: racks with the same required chapter keep their order from the
            // database list.
            var sortedList = racks.OrderBy(x => databaseRack.getRequiredChapterToUnlock(x.getId())).ToList();
            return sortedList;
        }

        private int getCurrentSystemMoney()
        {
            // Developer Mode
            if (Seed.Player is null)
            {
                // Fixed fallback balance when no player object exists.
                return 2500;
            }
            int currentSystemMoney = Seed.Player.toHFS().getMoney();
            return currentSystemMoney;
        }

        private BuyRackState getBuyRackState(int _idPersistent)
        {
            bool isLocked = false;

            if (PlayerInteractableRackMediator.getInstance() != null)
            {
                isLocked = PlayerInteractableRackMediator.getInstance().isRackLocked(_idPersistent);
            }

            return isLocked ? BuyRackState.LOCKED : BuyRackState.UNLOCKED;
        }
        private BuyRackState getBuyRackStateByChapter(int _idPersistent)
        {
            bool isLocked = false;

            // No PlotTreeMediatorHFS instance means every rack is treated as unlocked.
            if (PlotTreeMediatorHFS.getInstance() != null)
            {
                int currentChapter = Singleton<PlotTreeSystem>.getInstance().getLatestChapterNumber();
                int rackChapterToUnlock = databaseRack.getRequiredChapterToUnlock(_idPersistent);
                isLocked = (currentChapter < rackChapterToUnlock);
            }

            return isLocked ? BuyRackState.LOCKED : BuyRackState.UNLOCKED;
        }

        public void refreshPanel()
        {
            int currentSystemMoney = getCurrentSystemMoney();
            // Also taken when the load had not finished or every rack was filtered out, so the
            // panel keeps attempting a rebuild.
            if (buyRackItems.Count == 0)
            {
                clearAllObjectInContent();
                initiateBuyRackItem();
                return;
            }

            for (int i = 0; i < buyRackItems.Count; i++)
            {
                // Lock state is recalculated on each refresh, so items unlock once the latest
                // chapter number reaches their requirement.
                buyRackItems[i].setState(getBuyRackStateByChapter(buyRackItems[i].getIdRackType()));
                buyRackItems[i].setCurrentSystemMoney(currentSystemMoney);
                buyRackItems[i].updateAppearance();
            }
        }

        private void onClickBuyRack(SingleBuyRackItem _selectedItem)
        {
            int selectedRackPersistentId = _selectedItem.getIdRackType();
            int nominal = databaseRack.getBasePrice(selectedRackPersistentId);
            int userMoney = Seed.Player.toHFS().getMoney();

            // Equal money and price passes: 300 against 300 proceeds to confirmBuyRack.
            if (userMoney < nominal)
            {
                showMessageBalanceNotEnough();
                return;
            }

            confirmBuyRack(selectedRackPersistentId, nominal);
        }

        private void showMessageBalanceNotEnough()
        {
            string title = "Buy Rack Failed".translate();
            string content = "Your balance is not enough.".translate();
            string buttonConfirmationText = "OK".translate();
            GlobalConfirmationView.getInstance().showConfirmationYesOnly(title, content, buttonConfirmationText, null);
        }

        private BoxToRackMediator getBoxToRackMediator()
        {
            // FindObjectOfType searches the scene, so its result is kept and reused on later
            // calls.
            if (boxToRackMediator == null)
            {
                boxToRackMediator = FindObjectOfType<BoxToRackMediator>();
            }
            return boxToRackMediator;
        }

        private void confirmBuyRack(int _rackPersistentId, int _buyPrice)
        {
            if (onBuyRack != null)
            {
                onBuyRack.Invoke(_rackPersistentId);
            }
            else
            {
                Debug.LogWarning("Callback OnClickBuyRack is Null");
            }

            Debug.Log("Beli Shelf Tipe: " + _rackPersistentId);
            // The rack's key is used to look up a box with the same key in the box manager.
            string rackKey = databaseRack.getKey(_rackPersistentId);
            BoxPersistent correspondingBox = getBoxToRackMediator().boxManager.getBoxByKey(rackKey);

            // A matching box routes the purchase to PlayerGrowbedMediator as a box container,
            // using the box's own id with the rack's base price. Otherwise the rack itself is
            // bought by its type id.
            if (correspondingBox != null)
            {
                PlayerGrowbedMediator.getInstance().buyBoxContainer(correspondingBox.getId(), _buyPrice);
            }
            else
            {
                PlayerInteractableRackMediator.getInstance().buyRack(_rackPersistentId, _buyPrice);
            }
            // Existing items are refreshed in place after either purchase route.
            refreshPanel();
        }

        internal void setOnBuyRack(Action<int> _onBuyRack)
        {
            onBuyRack = _onBuyRack;
        }

        public void setActive(bool _active)
        {
            // Hides the blocker regardless of _active.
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
