/*
 * Holds fixed English messages for shelf placement, box handling, price editing, selling shelves
 * and boxes, and restocking the store. All of them are compile-time constants, so their text is
 * copied into the code that references them.
 */
using UnityEngine;
namespace Aquaponics.Market {
  public class LangKey {
    public const string BUY_RACK_SUCCESSFUL = "You've successfully purchased the shelf. Please move the shelf from the shelf inventory.";
    public const string ONE_SHELF_ONLY_FOR_ONE_TYPE_COMMODITY = "One shelf for one type of commodity only.";
    public const string ONE_SHELF_ONLY_FOR_ONE_QUALITY_COMMODITY = "Cannot put different quality of commodity in the same shelf.";
    public const string INCORRECT_SHELF_TYPE = "Put the commodity on the correct shelf type.";
    /// <summary>
    /// EditPriceTagMediator passes its own literal with the same text to translate rather than
    /// referencing this constant, so editing the text here does not change that notification.
    /// </summary>
    public const string ONLY_HOST_CAN_UPDATE_PRICE = "Only host can update price.";
    public const string BOX_IS_BEING_CARRIED_WITH_OTHER_PLAYER = "Box is being carried by another player.";
    public const string BOX_IS_BEING_USED_BY_YOUR_EMPLOYEE = "This box is currently being processed by your employee.";
    public const string SHELF_IS_FULL = "Shelf is full.";
    public const string SHELF_MUST_EMPTY_TO_SELL = "Sell all commodities on the shelf before selling it.";
    public const string SELL_RACK = "Sell Shelf";
    /// <summary>
    /// The {NAME} and {PRICE} tokens are kept verbatim in the constant, and nothing in this class
    /// substitutes them.
    /// </summary>
    public const string ARE_YOU_SURE_YOU_WANT_TO_SELL_NAME_FOR_PRICE = "Are you sure you want to sell {NAME} for {PRICE}?";
    public const string BOX_IS_EMPTY = "Your box is already empty.";
    public const string RESTOCK_THE_STORE = "Restock the Store";
    /// <summary>
    /// The {ENTER} token sits between the two sentences and, like the other brace tokens, is left
    /// as literal text here.
    /// </summary>
    public const string WE_NEED_TO_RESTOCK_THE_STORE = "All the sales shelves in the store are empty.{ENTER}We need to restock the store and be more productive.";
    public const string OK = "OK";
    public const string START_NEXT_DAY = "Start Next Day";
    public const string HARVESTED_COMMODITIES_ONLY = "You can only place harvested commodities on the shelf.";
    public const string MOVING_RACK = "Moving shelf...";
    public const string PLEASE_DROP_CURRENT_RACK_FIRST = "Please drop the current shelf first.";
    public const string PLEASE_MOVE_RACK_FROM_RACK_DOCK_FIRST = "Please move the shelf from the shelf inventory first.";
    public const string CASHIER_PAYMENT_INFO = "Customer payments can only be processed through the cashier.";
    public const string CANNOT_MIX_COMMODITY = "Cannot mix commodity type or quality to one box!";
    public const string CONTAINER_BOX_IS_FULL = "Your container box is full.";
    public const string BOX_MUST_EMPTY_TO_SELL = "Move all commodities from the box to shelf before selling it.";
    public const string SELL_BOX_STORAGE = "Sell Box Storage";
  }
}
