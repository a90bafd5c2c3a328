/*
 * One price level attached to a product, with price, quantity, profit and discount data, plus
 * computed display strings. PriceDivideZarib returns Price when Quantity is zero or negative, so
 * it never divides by zero. For example, Price 100 with Quantity 3 gives 33.33 after rounding to
 * two decimals.
 */
using System;
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models
{
    public class ProductPriceRelationModel
    {
        public Guid Guid { get; set; }
        public bool Status { get; set; }
        public Guid ProductGuid { get; set; }
        public decimal Price { get; set; }
        public Guid PriceLevelGuid { get; set; }
        public string PriceLevelName { get; set; }
        public EnPriceLevelType Type { get; set; }
        public string TypeForDisplay { get { return Utilities.GetTranslate(Utilities.GetDisplay(Type)); } }
        public short Ordinal { get; set; }
        public decimal Profit { get; set; }
        public decimal KasrRial { get; set; }
        public decimal Quantity { get; set; }
        /// <summary>
        /// Joins the level name with the NpToString-formatted price in parentheses, as Name
        /// (price). A null formatter result leaves the parentheses empty.
        /// </summary>
        public string TitleForDisplay { get { return PriceLevelName + " (" + Utilities.NpToString(Price, "N0", 0) + ")"; } }
        /// <summary>
        /// The ?? "" turns a null formatter result into an empty string, so bindings never receive
        /// null.
        /// </summary>
        public string PriceString { get { return Utilities.NpToString(Price, "N0", 0) ?? ""; } }
        public decimal DiscountCoefficient { get; set; }
        /// <summary>The price of one unit: a level priced for a pack of Quantity units gives Price / Quantity.</summary>
        public decimal PriceDivideZarib => Quantity > 0 ? Math.Round(Price / Quantity, 2) : Price;
    }
}
