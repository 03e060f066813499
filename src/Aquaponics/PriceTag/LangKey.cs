/*
 * Keeps the untranslated texts used as translation keys. PriceTagView reads QTY from here, while
 * EditPriceTagView and PriceTagInput repeat the other texts as literals.
 */
using Quantum.Core.Objects;
using UnityEngine;
using TMPro;
using UnityEngine.Events;
using UnityEngine.UI;
using Quantum.Seed.Facades;
using Quantum.Seed.Modules.Language;
using RENNOVIA.utils;

namespace Aquaponics.PriceTag
{
    public class LangKey
    {
        public const string QTY = "pcs";
        public const string SELL_PRICE = "Selling Price ($)";
        public const string UPDATE_PRICE = "Update Price";
        public const string INFO_PRICE_SPECIAL = "{SPECIAL_MARK}  2x the price of regular commodities";
    }
}
