/*
 * Builds and maintains the tablet's seed shop list. After the commodity database loads, choosing a
 * category fetches that type's commodities, sorts them by the chapter that unlocks them, and
 * instantiates one item per commodity under the content object. Each item gets a locked or
 * unlocked state from the current plot chapter, along with the player's money, and its buy click
 * comes back to onClickBuySeed. A purchase is checked against the balance, reported through the
 * onBuySeed callback, handed to the growbed mediator and followed by refreshPanel, which updates
 * the existing items in place rather than rebuilding them.
 */
#region

#endregion


using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Aquaponics.Commodity;
using Aquaponics.Player;
using Aquaponics.PlayerGrowbed;
using Aquaponics.PlotTreeMediator;
using Quantum.Core.Common;
using Quantum.Core.Objects;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using Quantum.Seed.Modules.PlotTree;
using Quantum.UI.Confirmation;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Aquaponics.Tablet
{
    public class BuySeedPanel : MonoObject, ITabletPanelView, ILangSubscriber
    {
        [Header("Reference Database")]
        [SerializeField] private DatabaseCommodity databaseCommodity;

        [Header("Reference Object")]
        [SerializeField] private GameObject seedSingleItem;
        [SerializeField] private GameObject contentItem;
        [SerializeField] private GameObject cartAreaPanel;
        [SerializeField] private GameObject panelBlocker;

        [Header("Reference Button")]
        [SerializeField] private Button seedPlantButton;
        [SerializeField] private Button seedFishButton;
        [SerializeField] private Button cartButton;
        [SerializeField] private Color colorButtonActive;
        [SerializeField] private Color colorButtonInactive;
        [SerializeField] private Image seedPlantButtonBG;
        [SerializeField] private Image seedFishButtonBG;

        /// <summary>
        /// Category read by setActiveCategoryButton, refreshTranslatedTexts and the first
        /// refreshPanel call; it is Plant unless set in the Inspector.
        /// </summary>
        [Header("Reference Database")]
        [SerializeField] private ECommodityType currentCategoryState = ECommodityType.Plant;

        [SerializeField] private TMP_Text tabTitleTxt;
        
        /// <summary>
        /// Commodities of the shown category, replaced wholesale by onChangeTypeCommoditySeed. It
        /// starts empty, so sorting before any category is chosen yields no items.
        /// </summary>
        private List<CommodityPersistent> seedCommodities = new List<CommodityPersistent>();
        /// <summary>
        /// Items currently in the content panel. This is null until clearAllObjectInContent first
        /// runs, which the first refreshPanel guarantees through onChangeTypeCommoditySeed before
        /// Count is read.
        /// </summary>
        private List<SingleBuySeedItem> buySeedItems;
        /// <summary>
        /// Set by the first category change, so refreshPanel loads the default category only once.
        /// </summary>
        private bool isInitialized = false;
        /// <summary>
        /// Purchase callback that receives the commodity id; the owner sets it through
        /// setOnBuySeed.
        /// </summary>
        private Action<int> onBuySeed;

        private async Task refreshSystem()
        {
            await databaseCommodity.load();
        }

        /// <summary>
        /// Both category buttons start non-interactable, and only the one matching
        /// currentCategoryState is shown, with its background in the active color.
        /// </summary>
        protected override void onAwake()
        {
            base.onAwake();
                
            seedPlantButton.interactable = false;
            seedFishButton.interactable = false;
            
            // Set Active Category Button
            setActiveCategoryButton( currentCategoryState );
            
        }
        
        /// <summary>
        /// Declared async void, so Unity does not wait for it: the cart is hidden and the title set
        /// only after the database load completes.
        /// </summary>
        protected override async void onStart()
        {
            base.onStart();
            
            await this.refreshSystem();
            
            this.cartAreaPanel.gameObject.SetActive( false );

            this.refreshTranslatedTexts();
        }
        
        private void updateViewSeedList()
        {
            this.clearAllObjectInContent();
            this.initiateBuySeedItem();
        }

        private void clearAllObjectInContent()
        {
            // Remove object in content panel
            int childCount = this.contentItem.transform.childCount;

            // Destroy is deferred to the end of the frame, so the child count and indices stay
            // stable while this loop walks them; the old children remain until then.
            for (int i = 0; i < childCount; i++)
            {
                UnityEngine.Object.Destroy(this.contentItem.transform.GetChild(i).gameObject);
            }

            // Clear visual seed item
            this.buySeedItems = new List<SingleBuySeedItem>();
        }

        /// <summary>
        /// Creates one item per commodity in unlock-chapter order, and every item gets the same
        /// money snapshot taken once before the loop.
        /// </summary>
        private void initiateBuySeedItem()
        {
            // Get Current Player Money
            int currentPlayerMoney = this.getCurrentSystemMoney();

            // Sort seed by unlocked earlier
            List<CommodityPersistent> comms = this.sortCommoditiesByChapter();
            
            int chapterCommodities = comms.Count;
            for (int i = 0; i < chapterCommodities; i++)
            {
                // Commodities whose required chapter is above 12 get no item at all, rather than a
                // locked one.
                if (this.databaseCommodity.getRequiredChapterToUnlock(comms[i].getId()) > 12) continue;
                BuyCommodityState itemState = this.getBuySeedStateByChapter(comms[i].getId());

                // Instantiate buy seed item
                SingleBuySeedItem buySeedItem = UnityEngine.Object.Instantiate(this.seedSingleItem, this.contentItem.transform).GetComponent<SingleBuySeedItem>();
                buySeedItem.initializeData(comms[i].getId(), this.databaseCommodity);
                buySeedItem.setState(itemState);
                buySeedItem.setCurrentSystemMoney(currentPlayerMoney);
                buySeedItem.updateAppearance();

                buySeedItem.setOnClickBuySeedItemAction(this.onClickBuySeed);

                this.buySeedItems.Add(buySeedItem);
            }
        }
        
        /// <summary>
        /// OrderBy is stable, so commodities sharing a required chapter keep the database order.
        /// For example, chapters 3, 1, 3 become 1, 3, 3, with the two chapter-3 entries in their
        /// original relative order.
        /// </summary>
        private List<CommodityPersistent> sortCommoditiesByChapter()
        {
            return this.seedCommodities.OrderBy(x => this.databaseCommodity.getRequiredChapterToUnlock(x.getId())).ToList();
        }

        private int getCurrentSystemMoney()
        {
            // Falls back to 2500 when no player exists, so items can still be drawn and compared
            // against a balance.
            return Seed.Player != null ? Seed.Player.toHFS().getMoney() : 2500;
        }

        /// <summary>
        /// Returns unlocked unless a CommodityManager instance exists and reports the id as locked.
        /// </summary>
        private BuyCommodityState getBuySeedState(int _idPersistent)
        {
            bool isLocked = false;
            if (CommodityManager.getInstance() != null)
            {
                isLocked = CommodityManager.getInstance().isLocked(_idPersistent);
            }

            if (!isLocked)
            {
                return BuyCommodityState.UNLOCKED;
            }

            return BuyCommodityState.LOCKED;
        }

        /// <summary>
        /// Locked only when the latest plot chapter is below the commodity's required chapter:
        /// latest 3 with required 5 is locked, while required 3 is unlocked. When no
        /// PlotTreeMediatorHFS instance exists, the check is skipped and the item is unlocked.
        /// </summary>
        private BuyCommodityState getBuySeedStateByChapter(int _idPersistent)
        {
            bool isLocked = false;
            if (PlotTreeMediatorHFS.getInstance() != null)
            {
                int currentChapter = PlotTreeSystem.getInstance().getLatestChapterNumber();
                int reqChapter = databaseCommodity.getRequiredChapterToUnlock(_idPersistent);

                isLocked = currentChapter < reqChapter;
            }

            if (!isLocked)
            {
                return BuyCommodityState.UNLOCKED;
            }

            return BuyCommodityState.LOCKED;
        }
        
        /// <summary>
        /// Rebuilds the list only when it holds no items. Otherwise it keeps the existing objects
        /// and just recomputes each one's lock state and money, so a purchase does not recreate the
        /// list.
        /// </summary>
        public void refreshPanel()
        {
            if( isInitialized == false )
            {
                this.onChangeTypeCommoditySeed( currentCategoryState );
            }
            
            // Get Current Player Money
            int currentPlayerMoney = this.getCurrentSystemMoney();

            // Refresh state and system money
            if (this.buySeedItems.Count == 0)
            {
                // An empty list can mean the category had no commodities, in which case this
                // rebuild again produces nothing.
                this.clearAllObjectInContent();
                this.initiateBuySeedItem();
            }
            else
            {
                for (int i = 0; i < this.buySeedItems.Count; i++)
                {
                    this.buySeedItems[i].setState(this.getBuySeedStateByChapter(buySeedItems[i].getIdCommodity()));
                    this.buySeedItems[i].setCurrentSystemMoney(currentPlayerMoney);
                   
                    this.buySeedItems[i].updateAppearance();
                }
            }
            
            this.refreshTranslatedTexts();
        }

        private void onClickChangeSeedToPlant()
        {
            this.onChangeTypeCommoditySeed( ECommodityType.Plant );
        }

        private void onClickChangeSeedToFish()
        {
            this.onChangeTypeCommoditySeed( ECommodityType.Fish );
        }

        /// <summary>
        /// Order matters: isInitialized is set first, then the fresh commodity list is fetched
        /// before updateViewSeedList destroys the old items and builds new ones from it.
        /// </summary>
        private void onChangeTypeCommoditySeed( ECommodityType _commodityType)
        {
            // Update state
            this.isInitialized = true;
            
            this.setActiveCategoryButton( _commodityType );
            
            // Get List Seed With Type
            this.seedCommodities = this.databaseCommodity.getCommodityListPersistentWithType( _commodityType );

            // Update View
            this.updateViewSeedList();
        }

        /// <summary>
        /// The total is unit price times stepper count, e.g. 40 × 3 = 120. With a balance of 100,
        /// the purchase stops at the message and the stepper keeps 3. A player must exist here,
        /// because Seed.Player is read without a null check.
        /// </summary>
        private void onClickBuySeed( SingleBuySeedItem _selectedItem )
        {
            // Buy Seed From Player Balance
            int idCommodity = _selectedItem.getIdCommodity();
            SingleStepperNumberWithInput stepperNumber = _selectedItem.getStepperNumber();

            int basePrice = this.databaseCommodity.getBasePrice( idCommodity );
            int totalPrice = basePrice * stepperNumber.getNumber();

            if (Seed.Player.toHFS().getMoney() < totalPrice)
            {
                this.showMessageBalanceNotEnough();
                return;
            }
            
            this.confirmBuySeed( idCommodity, basePrice, stepperNumber.getNumber() );
            // The stepper resets only after a purchase goes through.
            stepperNumber.backToDefault();
        }
        
        private void showMessageBalanceNotEnough()
        {
            string title = LangExtension.translate("Buy Seed Failed");
            
            string msg = LangExtension.translate("Your balance is not enough.");

            string ok = LangExtension.translate("OK");

            GlobalConfirmationView.getInstance().showConfirmationYesOnly( title, msg, ok, null );
        }
        
        /// <summary>
        /// Passes the unit price and count separately, so the mediator receives basePrice, not the
        /// total. The callback gets only the id, and the following refreshPanel updates each item's
        /// money and lock state.
        /// </summary>
        private void confirmBuySeed( int _commodityPersistentId, int _buyPrice, int _number )
        {
            if( this.onBuySeed != null )
            {
                this.onBuySeed( _commodityPersistentId );
            }
            else
            {
                Debug.LogWarning("Callback OnClickBuySeed is Null");
            }

            PlayerGrowbedMediator.getInstance().buyBoxSeed(_commodityPersistentId, _buyPrice, _number);

            this.refreshPanel();
        }

        internal void setOnBuySeed(Action<int> _onBuySeed)
        {
            this.onBuySeed = _onBuySeed;
        }
        
        /// <summary>
        /// Reads currentCategoryState to pick colors and visibility; a value other than Plant or
        /// Fish leaves the buttons unchanged.
        /// </summary>
        private void setActiveCategoryButton( ECommodityType _categoryState )
        {
            if (this.currentCategoryState == ECommodityType.Plant)
            {
                this.seedPlantButtonBG.color = this.colorButtonActive;
                this.seedFishButtonBG.color = this.colorButtonInactive;
                
                this.seedPlantButton.gameObject.SetActive(true);
                this.seedFishButton.gameObject.SetActive(false);

            }
            else if (this.currentCategoryState == ECommodityType.Fish)
            {
                this.seedPlantButtonBG.color = this.colorButtonInactive;
                this.seedFishButtonBG.color = this.colorButtonActive;
                
                this.seedPlantButton.gameObject.SetActive(false);
                this.seedFishButton.gameObject.SetActive(true);
            }
        }
        
        /// <summary>
        /// The blocker is hidden on every call, whether the panel is being shown or hidden.
        /// </summary>
        public void setActive( bool _active )
        {
            this.refreshBlocker();
            
            this.gameObject.SetActive( _active );
        }
        
        private void refreshBlocker()
        {
            if( this.panelBlocker == null ) return;
            
            this.panelBlocker.gameObject.SetActive( false );
        }
        
        /// <summary>
        /// Returns true once the plot is finished or when any active chapter has an id of 2 or
        /// more; e.g. active chapters with ids 1 and 2 return true.
        /// </summary>
        private bool isPlotTreeAlreadyChapter2()
        {
            if( PlotTreeSystem.getInstance().isFinished() )
            {
                return true;
            }

            List<string> activeChapterStrings = PlotTreeSystem.getInstance().getActiveChapters();

            foreach( string chapterString in activeChapterStrings )
            {
                if( PlotTreeSystem.getInstance().getIdChapter( chapterString ) >= 2 )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Plant shows the seed title; every other category shows the fish title.
        /// </summary>
        public void refreshTranslatedTexts()
        {
            string translatedTitleTab = this.currentCategoryState == ECommodityType.Plant ? LangExtension.translate("Germinating Seed") : LangExtension.translate("Juvenile Fish");
            
            this.tabTitleTxt.SetText( translatedTitleTab );
        }
    }
}
