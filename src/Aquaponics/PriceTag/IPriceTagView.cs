using UnityEngine;

namespace Aquaponics.PriceTag
{
    /// <summary>
    /// Display-only side of a price tag.
    /// </summary>
    interface IPriceTagView
    {
        /// <summary>
        /// Title is the name, can be custom to use like "Shelf", "Plant Pot Layer", etc.
        /// </summary>
        void setPriceTag(string _title, int _price, bool _isSpecial);
    }
}
