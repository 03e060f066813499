using UnityEngine;

namespace Aquaponics.PriceTag
{
    /// <summary>
    /// Price editor data: a display icon and name, an allowed min and max range, the current value,
    /// and the commodity type, id and special flag it prices.
    /// </summary>
    public interface IPriceTagData
    {
        Sprite getIcon();
        string getName();
        int getMinValue();
        int getMaxValue();
        int getCurrentValue();
        void setCurrentValue(int currentValue);
        int getCommodityType();
        int getCommodityId();
        bool isCommoditySpecial();
    }
}
