namespace Aquaponics.Rack
{
    /// <summary>
    /// Supplies the hint text shown while looking at a rack.
    /// </summary>
    public interface IRackObjectFocusMessage
    {
        /// <summary>
        /// When the ISellStorage is limited, the player will not be holding anything
        /// if the player is holding the rack with something.
        /// It needs to check whether the item inside the rack can be sold or not.
        /// </summary>
        string getRackObjectFocusMessage(IRackObject _rackObject);
    }
}
