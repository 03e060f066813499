/*
 * Shop card for one growbed type. The owner calls initializeData with the type id and database,
 * setCurrentSystemMoney, and setState as needed, then updateAppearance, which fills sprites and
 * translated texts, the unlock-chapter label, price and capacity lines, enables the buy button by
 * affordability and reapplies the stored state. The buy button is wired once in onAwake and passes
 * this card to the callback from setOnClickBuyGrowbedAction, so the handler can read
 * getIdGrowbedType.
 */
using Quantum.Core.Objects;
using Quantum.Seed.Extensions;
using Quantum.Seed.Modules.Language;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Aquaponics.Tablet
{
    public class SingleBuyGrowbedItem : MonoObject
    {
        [SerializeField]
        private Image growbedImage;
        [SerializeField]
        private Image growbedInfoIllustration;
        [SerializeField]
        private TMP_Text growbedName_txt;
        [SerializeField]
        private TMP_Text desc_txt;
        [SerializeField]
        private TMP_Text locked_txt;
        [SerializeField]
        private TMP_Text buyButton_txt;
        [SerializeField]
        private Button buyButton;
        [SerializeField]
        private TMP_Text capacityInfo_txt;

        private AquaponicsGrowbed.DatabaseAquaponicsGrowbed databaseGrowbed;
        private System.Action<SingleBuyGrowbedItem> onClickBuyGrowbed;

        /// <summary>
        /// Only read inside updateAppearance; setting it does not refresh the button until the next
        /// updateAppearance.
        /// </summary>
        private int currentSystemMoney;
        private int idGrowbedType;
        private BuyGrowbedState currentState;

        protected override void onAwake()
        {
            base.onAwake();
            buyButton.OnClick(onClickBuyButton);
        }

        private void onClickBuyButton()
        {
            if (onClickBuyGrowbed != null)
                onClickBuyGrowbed(this);
            else
                Debug.LogWarning("Callback OnClickBuyGrowbed is Null");
        }

        internal void setOnClickBuyGrowbedAction(System.Action<SingleBuyGrowbedItem> _onClickBuyGrowbed)
        {
            onClickBuyGrowbed = _onClickBuyGrowbed;
        }

        internal void initializeData(int _idGrowbedType, AquaponicsGrowbed.DatabaseAquaponicsGrowbed _databaseGrowbed)
        {
            idGrowbedType = _idGrowbedType;
            databaseGrowbed = _databaseGrowbed;
        }

        internal void updateAppearance()
        {
            growbedImage.sprite = databaseGrowbed.getIconSprite(idGrowbedType);
            growbedInfoIllustration.sprite = databaseGrowbed.getInfoIllustrationSprite(idGrowbedType);
            growbedName_txt.text = databaseGrowbed.getName(idGrowbedType).translate();
            desc_txt.text= databaseGrowbed.getDescription(idGrowbedType).translate();

            int requiredChapterUnlock = databaseGrowbed.getRequiredChapterToUnlock(idGrowbedType);
            // The template is translated before the number is inserted, so the lookup uses the
            // fixed text; chapter 3 gives "(Chapter 3)" when untranslated.
            locked_txt.text = "(Chapter {NUMBER})".translate().Replace("{NUMBER}", requiredChapterUnlock.ToString());

            int basePrice = databaseGrowbed.getBasePrice(idGrowbedType);
            buyButton_txt.text = "BUY {PRICE}".translate().Replace("{PRICE}", RENNOVIA.utils.StringUtil.getFormattedMoney(basePrice, false));

            int capacityPlant = databaseGrowbed.getPlantCapacity(idGrowbedType);
            int capacityFish = databaseGrowbed.getFishCapacity(idGrowbedType);

            capacityInfo_txt.text = "- Plant Capacity: {NUMBER_PLANT}{ENTER}- Fish Capacity: {NUMBER_FISH}".translate()
                .Replace("{NUMBER_PLANT}", capacityPlant.ToString())
                .Replace("{NUMBER_FISH}", capacityFish.ToString());

            // Affordability uses the base price and includes equality: money 500 against price 500
            // enables the button, 499 disables it.
            if (currentSystemMoney >= basePrice)
                buyButton.interactable = true;
            else
                buyButton.interactable = false;

            // Reapplies the stored state so element visibility matches it after every refresh.
            setState(currentState);
        }

        internal void setCurrentSystemMoney(int _currentSystemMoney)
        {
            currentSystemMoney = _currentSystemMoney;
        }

        /// <summary>
        /// The state is remembered so the next updateAppearance reapplies it. LOCKED shows the
        /// chapter label and hides the buy button, UNLOCKED does the reverse; both show the
        /// capacity text, and any other value changes nothing but the stored state.
        /// </summary>
        internal void setState(BuyGrowbedState _buyGrowbedStates)
        {
            currentState = _buyGrowbedStates;
            switch (_buyGrowbedStates)
            {
                case BuyGrowbedState.LOCKED:
                    growbedImage.color = Color.white;
                    growbedInfoIllustration.color = Color.white;
                    locked_txt.gameObject.SetActive(true);
                    buyButton.gameObject.SetActive(false);
                    capacityInfo_txt.gameObject.SetActive(true);
                    break;

                case BuyGrowbedState.UNLOCKED:
                    growbedImage.color = Color.white;
                    growbedInfoIllustration.color = Color.white;
                    locked_txt.gameObject.SetActive(false);
                    buyButton.gameObject.SetActive(true);
                    capacityInfo_txt.gameObject.SetActive(true);
                    break;
            }
        }

        internal int getIdGrowbedType()
        {
            return idGrowbedType; ;
        }
    }
}
