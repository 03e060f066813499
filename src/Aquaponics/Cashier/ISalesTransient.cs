/*
 * Sale record extending ITransient with payment type, total payment and total prices. It lists the
 * sold items both flat and grouped under int keys.
 */
using System.Collections.Generic;
using Aquaponics.Commodity;
using Quantum.Core.Data;
using Quantum.Core.Data.Transient;

namespace Aquaponics.Cashier
{
    public interface ISalesTransient : ITransient
    {
        /// <summary>
        /// Returns a plain int; comparing it with EPaymentType needs an explicit cast.
        /// </summary>
        int getPaymentType();

        int getTotalPayment();

        List<ICommoditySellTransient> getSalesItems();

        Dictionary<int, List<ICommoditySellTransient>> getGroupedSalesItems();

        int getTotalPrices();
    }
}
