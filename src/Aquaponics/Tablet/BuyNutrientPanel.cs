/*
 * Lists nutrients as tablet items and buys a chosen quantity of one. After onStart awaits the
 * nutrient database load, refreshPanel builds one item per nutrient sorted by required chapter. On
 * later calls it only updates each existing item's lock state and money. A click multiplies the
 * base price by the item's stepper number and shows a dialog if the player's money is lower.
 * Otherwise it notifies the optional onBuyNutrient callback, buys through NutrientMediator with
 * base price and amount, refreshes, and resets the stepper.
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
using Nutrient;
using Nutrient.Mediator;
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
    public class BuyNutrientPanel : MonoObject, ITabletPanelView, ILangSubscriber
    {
        [Header("Reference Database")]
        [SerializeField] DatabaseNutrient databaseNutrient = null;

        [Header("Reference Object")]
        [SerializeField] GameObject nutrientSingleItem = null;

        [SerializeField] GameObject contentItem = null;
        [SerializeField] GameObject panelBlocker = null;

        /// <summary>
        /// Optional; receives only the nutrient id, not the amount, and when null a warning is
        /// logged and the purchase continues.
        /// </summary>
        Action<int> onBuyNutrient;

        List<NutrientPersistent> nutrients = new List<NutrientPersistent>();
        /// <summary>
        /// An empty list makes refreshPanel rebuild everything; it stays empty until nutrients has
        /// been loaded and at least one qualifies.
        /// </summary>
        List<SingleBuyNutrientItem> buyNutrientItems = new List<SingleBuyNutrientItem>();

        async Task refreshSystem()
        {
            await databaseNutrient.load();

            nutrients = databaseNutrient.getPersistentList();
        }
        protected override async void onStart()
        {
            base.onStart();
            // async void: refreshPanel callers are not held back by this await, so an early call
            // finds nutrients empty and builds nothing.
            await refreshSystem();
        }

        private void clearAllObjectInContent()
        {
            int childCount = contentItem.transform.childCount;
            for (int i = 0; i < childCount; i++)
            {
                // Indexing by i works because Unity's Destroy defers removal to frame end, leaving
                // the child list unchanged during the loop.
                Destroy(contentItem.transform.GetChild(i).gameObject);
            }
            buyNutrientItems = new List<SingleBuyNutrientItem>();
        }
        private void initiateBuyNutrientItem()
        {
            int currentSystemMoney = getCurrentSystemMoney();
            var sortedList = sortNutrientsByChapter();
            foreach (NutrientPersistent nutrient in sortedList)
            {
                // To prevent item with plot tree that not yet reach;
                if (databaseNutrient.getRequiredChapterToUnlock(nutrient.getId()) > 12)
                    continue;

                // Example: with latest chapter 2, a nutrient needing chapter 5 gets a locked item,
                // while one needing chapter 13 was skipped above.
                BuyNutrientState buyNutrientState = getBuyNutrientStateByChapter(nutrient.getId());
                SingleBuyNutrientItem nutrientItem = Instantiate(nutrientSingleItem, contentItem.transform).GetComponent<SingleBuyNutrientItem>();
                nutrientItem.initializeData(nutrient.getId(), databaseNutrient);
                nutrientItem.setState(buyNutrientState);
                nutrientItem.setCurrentSystemMoney(currentSystemMoney);
                nutrientItem.updateAppearance();
                // The handler receives the item itself, so the purchase amount can be read from
                // that item's stepper.
                nutrientItem.setOnClickBuyNutrientItemAction(onClickNutrientSeed);
                buyNutrientItems.Add(nutrientItem);


            }
        }

        private List<NutrientPersistent> sortNutrientsByChapter()
        {
            // LINQ's OrderBy is stable, so nutrients with equal required chapters stay in database
            // order.
            var sortedList = nutrients.OrderBy(x => databaseNutrient.getRequiredChapterToUnlock(x.getId())).ToList();
            return sortedList;
        }

        private int getCurrentSystemMoney()
        {
            // Developer Mode
            if (Seed.Player is null)
            {
                // Fixed balance used when no player object exists.
                return 2500;    
            }
            int currentSystemMoney = Seed.Player.toHFS().getMoney();
            return currentSystemMoney;
        }

        private BuyNutrientState getBuyNutrientState(int _idPersistent)
        {
            bool isLocked = false;

            if (NutrientMediator.getInstance() != null)
            {
                isLocked = NutrientMediator.getInstance().isRackLocked(_idPersistent);
            }

            return isLocked ? BuyNutrientState.LOCKED : BuyNutrientState.UNLOCKED;
        }
        private BuyNutrientState getBuyNutrientStateByChapter(int _idPersistent)
        {
            bool isLocked = false;

            // With no PlotTreeMediatorHFS instance every nutrient shows as unlocked.
            if (PlotTreeMediatorHFS.getInstance() != null)
            {
                int currentChapter = Singleton<PlotTreeSystem>.getInstance().getLatestChapterNumber();
                int nutrientChapterToUnlock = databaseNutrient.getRequiredChapterToUnlock(_idPersistent);
                // Strict comparison: latest chapter 2 unlocks a requirement of 2 but locks a
                // requirement of 3.
                isLocked = (currentChapter < nutrientChapterToUnlock);
            }

            return isLocked ? BuyNutrientState.LOCKED : BuyNutrientState.UNLOCKED;
        }
        public void refreshPanel()
        {
            int currentSystemMoney = getCurrentSystemMoney();
            // Also taken on a call before the load finished or when every nutrient needed a
            // chapter above 12.
            if (buyNutrientItems.Count == 0)
            {
                clearAllObjectInContent();
                initiateBuyNutrientItem();
                return;
            }

            // Existing items are reused; only state and money are refreshed before each one is
            // redrawn.
            for (int i = 0; i < buyNutrientItems.Count; i++)
            {
                buyNutrientItems[i].setState(getBuyNutrientStateByChapter(buyNutrientItems[i].getIdNutrient()));
                buyNutrientItems[i].setCurrentSystemMoney(currentSystemMoney);
                buyNutrientItems[i].updateAppearance();
            }
        }

        private void onClickNutrientSeed(SingleBuyNutrientItem _selectedItem)
        {
            int selectedNutrientId = _selectedItem.getIdNutrient();
            SingleStepperNumberWithInput selectedStepper = _selectedItem.getStepperNumber();
            int nominal = databaseNutrient.getBasePrice(selectedNutrientId);
            // Total cost is base price times stepper count, e.g. 40 × 3 = 120; with 100 money the
            // dialog is shown.
            int finalNominal = nominal * selectedStepper.getNumber();
            int userMoney = Seed.Player.toHFS().getMoney();

            if (userMoney < finalNominal)
            {
                // Returning here keeps the stepper at its chosen number, because the reset below
                // only follows a purchase.
                showMessageBalanceNotEnough();
                return;
            }

            // Base price and amount are passed separately; the multiplied total serves only the
            // balance check.
            confirmBuyNutrient(selectedNutrientId, nominal, selectedStepper.getNumber());
            // The reset happens after confirmBuyNutrient, which has already refreshed the panel.
            selectedStepper.backToDefault();
        }
        private void showMessageBalanceNotEnough()
        {
            string title = "Buy Nutrient Failed".translate();
            string content = "Your balance is not enough.".translate();
            string buttonConfirmationText = "OK".translate();
            GlobalConfirmationView.getInstance().showConfirmationYesOnly(title, content, buttonConfirmationText, null);
        }

        private void confirmBuyNutrient(int _nutrientPersistentId, int _basePrice, int _amount)
        {
            if (onBuyNutrient != null)
            {
                // Fires before NutrientMediator.buyNutrient is called.
                onBuyNutrient.Invoke(_nutrientPersistentId);
            }
            else
            {
                Debug.LogWarning("Callback OnClickBuyNutrient is Null");
            }

            Debug.Log("Beli Nutrient ID: " + _nutrientPersistentId);

            NutrientMediator.getInstance().buyNutrient(_nutrientPersistentId, _basePrice, _amount);
            refreshPanel();
        }

        internal void setOnBuyNutrient(Action<int> _onBuyNutrient)
        {
            onBuyNutrient = _onBuyNutrient;
        }

        public void setActive(bool _active)
        {
            // The blocker is hidden whether the panel is being shown or hidden.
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
