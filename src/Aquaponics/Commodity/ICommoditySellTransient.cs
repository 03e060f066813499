/*
 * A commodity offered for sale. It carries a name, a type and a sell type, a current price with
 * high and low prices, a quality state, and a child rotation with per-axis random-rotation flags.
 */
using Quantum.Core.Data;
using Quantum.Core.Data.Transient;
using Unity.Mathematics;
using UnityEngine;

namespace Aquaponics.Commodity
{
    public interface ICommoditySellTransient : ITransient
    {
        Quaternion getChildRotation();

        ECommoditySellType getCommoditySellType();

        int getHighSellPrice();
        
        int getLowSellPrice();

        string getName();

        /// <summary>
        /// bool3 from Unity.Mathematics holds three flags: x, y and z.
        /// </summary>
        bool3 getRandomRotationBool();

        int getSellPrice();

        ECommodityType getType();

        void setChildRotation(Quaternion childRotation);

        void setCommoditySellType(ECommoditySellType _sellType);

        void setSellPrice(int _sellPrice);
        
        void setCommodityQualityState(ECommodityQualityState _qualityState);

        ECommodityQualityState getCommodityQualityState();

        bool isCommoditySpecial();

        bool isOverPrice();
    }
}
