/*
 * Plain holder behind IPriceTagData for one commodity's price tag. Every field comes from the
 * constructor, and only currentValue can change afterwards. It changes through setCurrentValue,
 * which EditPriceTagView calls on submit with the base price, after removing the special
 * multiplier.
 */
using UnityEngine;

namespace Aquaponics.PriceTag
{
    public class PriceTagData : IPriceTagData
    {
        Sprite icon;
        string name;
        int minValue;
        int maxValue;
        int currentValue;
        int commodityType;
        int commodityId;
        /// <summary>
        /// isSpecial decides whether the views scale the shown price; the values stored here stay
        /// unscaled.
        /// </summary>
        bool isSpecial;
        
        /// <summary>
        /// No check ties _currentValue to the range given by _minValue and _maxValue.
        /// </summary>
        public PriceTagData(Sprite _icon,
                            string _name,
                            int _minValue,
                            int _maxValue,
                            int _currentValue,
                            int _commodityType,
                            int _commodityId,
                            bool _isSpecial)
        {
            icon = _icon;
            name = _name;
            minValue = _minValue;
            maxValue = _maxValue;
            currentValue = _currentValue;
            commodityType = _commodityType;
            commodityId = _commodityId;
            isSpecial = _isSpecial;
        }

        public Sprite getIcon()
        {
            return icon;
        }

        public string getName()
        {
            return name;
        }

        public int getMinValue()
        {
            return minValue;
        }

        public int getMaxValue()
        {
            return maxValue;
        }

        public int getCurrentValue()
        {
            return currentValue;
        }
        
        public int getCommodityType()
        {
            return commodityType;
        }
        
        public int getCommodityId()
        {
            return commodityId;
        }
        
        /// <summary>
        /// Stores the value as given, without clamping it to minValue or maxValue.
        /// </summary>
        public void setCurrentValue(int _currentValue)
        {
            currentValue = _currentValue;
        }

        public bool isCommoditySpecial()
        {
            return isSpecial;
        }
    }
}
