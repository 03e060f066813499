/*
 * Turns clicks on rack price tags into a price-edit popup and sends the submitted price back to
 * the rack manager. On start it registers itself as the rack manager's price-tag click listener
 * and copies the special-price multiplier and mark name into static fields on the view. When a
 * click arrives and this peer is the server, it builds price data from the clicked rack and opens
 * the popup with itself as the listener, then adds a player state. Other peers only get a
 * notification. Both submitting and closing the popup remove that state, and submitting also sends
 * the sell-price update command.
 */
using Aquaponics.Commodity;
using Aquaponics.Player;
using Aquaponics.PriceTag;
using Aquaponics.Rack;
using Assets.Quantum.Utils;
using RENNOVIA.UI.Notification;
using Quantum.Core;
using Quantum.Core.Common;
using Quantum.Core.Data.Transient;
using Quantum.Core.Objects;
using Quantum.Seed.Modules.Language;
using UnityEngine;

namespace Aquaponics.Market {
  /// <summary>
  /// Mediator class for editting price tags shown on racks.
  /// Acts as mediator between classes that respond to clicked RackObjects and the class that edits Price Tags.
  /// </summary>
  public class EditPriceTagMediator : QuantumNetworkBehaviour, IRackPriceTagClickedListener, IListenerEditPriceTag {
    [SerializeField] private EditPriceTagView editPriceTagView = null;

    [SerializeField] private RackManager rackManager = null;

    [SerializeField] private DatabaseCommodity databaseCommodity = null;

    protected override void onStart() {
      base.onStart();
      rackManager.setPriceTagObjectClickedListener(this);
      // These static values are set in the same start step that registers the click listener, so
      // they are in place before this mediator can open any popup.
      EditPriceTagView.SPECIAL_MULTIPLIER = CommodityConstants.SPECIAL_PRICE_MULTIPLIER;
      EditPriceTagView.SPECIAL_MARK_NAME = CommodityConstants.SPECIAL_MARK_NAME;
    }

    public void onRackPriceTagClicked(IRackObject _rackObject) {
      if (isServer) {
        PriceTagData tempPriceTagData = getPriceTagData(_rackObject);
        editPriceTagView.showPopup(tempPriceTagData, this);
        // This state is added only on the server path and is removed in both the submit and close
        // callbacks, so each popup opening is matched by one removal.
        enterEditPriceTagView();
      } else {
        NotificationView.getInstance().showNotification("Only host can update price.".translate(), true, true);
      }
    }

    /// <returns>Price tag data of a Rack Object, null if it holds no sub items.</returns>
    private PriceTagData getPriceTagData(IRackObject _rackObject) {
      var tempSubItems = _rackObject.getTransient().getSubItems();
      // A rack with no sub items yields null, and that null is passed to the popup unchanged.
      if (tempSubItems.Count <= 0) {
        return null;
      }

      // Only the first sub item is read: the price range, current price, special flag and name
      // come from it, while the id and type come from the rack's own transient.
      var _tempTransient = tempSubItems[0] as ICommoditySellTransient;
      int tempCommodityId = _rackObject.getTransient().getCommodityId();
      int tempCommodityType = (int) _rackObject.getTransient().getCommodityType();

      var tempCommoditySprite = databaseCommodity.getIcon(tempCommodityId);
      int tempCommodityLowValue = _tempTransient.getLowSellPrice();
      int tempCommodityHighValue = _tempTransient.getHighSellPrice();
      int tempCommodityCurrentPrice = _tempTransient.getSellPrice();
      bool tempIsCommoditySpecial = _tempTransient.isCommoditySpecial();
      var tempCommodityName = _tempTransient.getName();
      return new PriceTagData(tempCommoditySprite, tempCommodityName, tempCommodityLowValue,
        tempCommodityHighValue, tempCommodityCurrentPrice, 
        tempCommodityType, tempCommodityId, tempIsCommoditySpecial);
    }

    public void EditPriceTag_OnSubmitted(IPriceTagData _data) {
      // The commodity type travels through the price data as an int, so it is turned back into the
      // enum here with None passed as the fallback value.
      var tempPriceType = EnumUtil.fromInt(_data.getCommodityType(), ECommodityType.None);
      int tempCommodityId = _data.getCommodityId();
      int tempCommodityPrice = _data.getCurrentValue();
      rackManager.cmd_UpdateSellPrices(tempPriceType, tempCommodityId, tempCommodityPrice);
      exitEditPriceTagView();
    }
    public void EditPriceTag_OnClosed() {
      exitEditPriceTagView();
    }

    private void enterEditPriceTagView() {
      DDOLSingleton<PlayerStateManager>.getInstance().addActiveState(EPlayerState.OpenGlobalConfirmation);
    }

    private void exitEditPriceTagView() {
      DDOLSingleton<PlayerStateManager>.getInstance().removeActiveState(EPlayerState.OpenGlobalConfirmation);
    }
  }
}
