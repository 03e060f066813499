/*
 * Shop card for one rack type. The owner calls initializeData with the type id and database,
 * setCurrentSystemMoney and setState, then updateAppearance, which fills the sprite and translated
 * texts, the unlock-chapter label and buy price, enables the button by affordability, shows the
 * new banner when the database flags the rack as new, and reapplies the stored state. The buy
 * button, wired in onAwake, passes this card to the callback from setOnClickBuyRackAction so the
 * handler can read getIdRackType.
 */
using Quantum.Seed.Modules.Language;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Quantum.Seed.Extensions;
using Quantum.Core.Objects;

namespace Aquaponics.Tablet
{
    public class SingleBuyRackItem : MonoObject
    {
        [SerializeField]
        private Image rackImage;
        [SerializeField]
        private TMP_Text rackName_txt;
        [SerializeField]
        private TMP_Text desc_txt;
        [SerializeField]
        private TMP_Text locked_txt;
        [SerializeField]
        private TMP_Text buyButton_txt;
        [SerializeField]
        private Button buyButton;
        [SerializeField]
        private GameObject new_banner;
        [SerializeField]
        private TMP_Text new_txt;

        private Rack.Data.DatabaseRack databaseRack;
        private System.Action<SingleBuyRackItem> onClickBuyRack;

        /// <summary>
        /// Only read inside updateAppearance, so set it before that call for the button state to
        /// reflect it.
        /// </summary>
        private int currentSystemMoney;
        private int idRackType;
        private BuyRackState currentState;

        protected override void onAwake()
        {
            base.onAwake();
            buyButton.OnClick(onClickBuyButton);
        }

        private void onClickBuyButton()
        {
            if (onClickBuyRack != null)
                onClickBuyRack(this);
            else
                Debug.LogWarning("Callback OnClickBuyRack is Null");
        }

        internal void setOnClickBuyRackAction(System.Action<SingleBuyRackItem> _onClickBuyRack)
        {
            onClickBuyRack = _onClickBuyRack;
        }

        internal void initializeData(int _idRackType, Rack.Data.DatabaseRack _databaseRack)
        {
            idRackType = _idRackType;
            databaseRack = _databaseRack;
        }

        internal void updateAppearance()
        {
            rackImage.sprite = databaseRack.getIconSprite(idRackType);
            rackName_txt.text = databaseRack.getName(idRackType).translate();
            desc_txt.text = databaseRack.getDescription(idRackType).translate();

            int requiredChapterUnlock = databaseRack.getRequiredChapterToUnlock(idRackType);
            locked_txt.text = "(Chapter {NUMBER})".translate().Replace("{NUMBER}", requiredChapterUnlock.ToString());

            int basePrice = databaseRack.getBasePrice(idRackType);
            buyButton_txt.text = "BUY {PRICE}".translate().Replace("{PRICE}", RENNOVIA.utils.StringUtil.getFormattedMoney(basePrice, false));

            // Money equal to the base price counts as affordable.
            if (currentSystemMoney >= basePrice)
                buyButton.interactable = true;
            else
                buyButton.interactable = false;

            //new txt
            new_txt.SetText("New".translate().ToUpper(), true);
            // Banner visibility follows the database flag on every refresh, so it can turn off as
            // well as on.
            bool isNew = databaseRack.isNew(idRackType);
            new_banner.SetActive(isNew);

            setState(currentState);
        }

        internal void setCurrentSystemMoney(int _currentSystemMoney)
        {
            currentSystemMoney = _currentSystemMoney;
        }

        /// <summary>
        /// The state is stored for updateAppearance to reapply; LOCKED shows the chapter label and
        /// hides the buy button, UNLOCKED does the reverse.
        /// </summary>
        internal void setState(BuyRackState _buyRackStates)
        {
            currentState = _buyRackStates;
            switch (_buyRackStates)
            {
                case BuyRackState.LOCKED:
                    rackImage.color = Color.white;
                    locked_txt.gameObject.SetActive(true);
                    buyButton.gameObject.SetActive(false);
                    break;

                case BuyRackState.UNLOCKED:
                    rackImage.color = Color.white;
                    locked_txt.gameObject.SetActive(false);
                    buyButton.gameObject.SetActive(true);
                    break;
            }
        }

        internal int getIdRackType()
        {
            return idRackType; ;
        }
    }
}
