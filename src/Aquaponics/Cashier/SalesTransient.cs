/*
 * Stores one sale as a Transient record. It has scalar attributes for the customer, total payment,
 * change, payment type and completion, plus a list relation of commodity sell entries. After a
 * load, a completed sale destroys itself. Helpers read the item list back, group it by persistent
 * id, or add up prices, applying a multiplier to special items.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using Aquaponics.Commodity;
using Quantum.Core.Data.Transient;

namespace Aquaponics.Cashier
{
    public class SalesTransient : Transient<SalesTransient>, ISalesTransient
    {

        private const string CUSTOMER = "customer_id";
        private const string LIST_SALES_ITEMS = "list_sales_items";
        private const string TOTAL_PAYMENT = "total_payment";
        private const string PAYMENT_CHANGE = "payment_change";
        private const string PAYMENT_TYPE = "payment_type";
        private const string IS_COMPLETED = "is_completed";

        /// <summary>
        /// Makes the LIST_SALES_ITEMS relation part of what gets saved.
        /// </summary>
        public override bool saveRelations => true;

        protected override void setup()
        {
            base.setup();
            // Only these five scalar keys are passed to setMultiplayerAttributeKeys; the item list
            // relation is not among them.
            setMultiplayerAttributeKeys(new List<string> { CUSTOMER, TOTAL_PAYMENT, PAYMENT_CHANGE, PAYMENT_TYPE, IS_COMPLETED  });
        }

        public override void mutateDataAfterLoad(ITransient _transient, JObject _data)
        {
            base.mutateDataAfterLoad(_transient, _data);
            SalesTransient _sales = (SalesTransient)_transient;
            // A sale already marked completed is destroyed right after loading, so it is not
            // restored as an open sale.
            if (_sales != null && _sales.isCompleted())
            {
                _transient.destroy(false);
            }
        }

        public int getCustomerId()
        {
            return getAttribute<int>(CUSTOMER);
        }
        public void setCustomerId(int _customer)
        {
            setAttribute<int>(CUSTOMER, _customer);
        }

        public void addSalesItems(ICommoditySellTransient _item)
        {
            appendListRelation(LIST_SALES_ITEMS, _item);
        }


        public List<ICommoditySellTransient> getSalesItems()
        {
            List<ITransient> _listItems = getListRelation(LIST_SALES_ITEMS);
            List<ICommoditySellTransient> _items = new List<ICommoditySellTransient>();
            foreach (var _item in _listItems)
            {
                // The "as" cast yields null for any entry that is not an ICommoditySellTransient,
                // so the result keeps the relation's length but may hold nulls.
                _items.Add(_item as ICommoditySellTransient);
            }

            return _items;
        }


        public Dictionary<int, List<ICommoditySellTransient>> getGroupedSalesItems()
        {
            // Items with persistent ids 5, 5, 7 give {5: [first, second], 7: [third]}. Keys are
            // unique because they come from GroupBy.
            return getSalesItems().GroupBy(p => p.getPersistentId()).ToDictionary(g => g.Key, g => g.ToList());
        }


        public void setTotalPayment(int _totalPayment)
        {
            setAttribute<int>(TOTAL_PAYMENT, _totalPayment);
        }
        public int getTotalPayment()
        {
            return getAttribute<int>(TOTAL_PAYMENT);
        }

        /// <summary>
        /// Worked out from the item list on each call, separate from the stored TOTAL_PAYMENT.
        /// Items priced 10 (normal) and 20 (special) give 10 + 20 × SPECIAL_PRICE_MULTIPLIER.
        /// </summary>
        public int getTotalPrices()
        {
            int _totalPrice = 0;
            foreach (var _item in getListRelation(LIST_SALES_ITEMS))
            {
                ICommoditySellTransient _commoditySell = _item as ICommoditySellTransient;
                bool _isSpecial = _commoditySell.isCommoditySpecial();
                _totalPrice += _commoditySell.getSellPrice() * (_isSpecial ? CommodityConstants.SPECIAL_PRICE_MULTIPLIER : 1);
            }
            return _totalPrice;
        }

        public void setPaymentChange(int _paymentChange)
        {
            setAttribute<int>(PAYMENT_CHANGE, _paymentChange);
        }

        public void setPaymentType(int _paymentType)
        {
            setAttribute<int>(PAYMENT_TYPE, _paymentType);
        }

        public int getPaymentType()
        {
            return getAttribute<int>(PAYMENT_TYPE);
        }

        public void setIsCompleted(bool _value)
        {
            setAttribute<bool>(IS_COMPLETED, _value);
        }

        public bool isCompleted()
        {
            return getAttribute<bool>(IS_COMPLETED);
        }
    }
}
