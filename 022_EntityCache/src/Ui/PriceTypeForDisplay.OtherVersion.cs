/*
 * Wraps EnPriceType values as display items with a numeric Value and a display Title, and builds
 * the list of price types offered for an order document type. GetPriceType picks the buy list for
 * the buy-side documents it names and the sell list for every other type, optionally appends
 * EnPriceType.none, then sorts by Value. Errors are logged, and the list as built up to that point
 * is returned instead of throwing.
 */
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
namespace EntityCache.Ui
{
    public class PriceTypeForDisplay
    {
        public PriceTypeForDisplay(EnPriceType priceType)
        {
            PriceType = priceType;
        }
        public EnPriceType PriceType { get; private set; }
        public short Value => (short)PriceType;
        public string Title => PriceType.GetDisplay();
        /// <summary>
        /// Example: Document.BuyOrder with isLoadNone true yields the seven buy types plus none,
        /// ordered by their short values.
        /// </summary>
        public static List<PriceTypeForDisplay> GetPriceType(Document? orderType, bool isLoadNone)
        {
            List<PriceTypeForDisplay> result = new List<PriceTypeForDisplay>();
            try
            {

                // A null document type returns the sell list straight away, before the none option
                // and the sort, so isLoadNone has no effect in this case.
                if (orderType == null)
                {
                    result = LoadSellPrice();
                    return result;
                }
                // ReturnOfBuy sits with the sell-side types and AccDoc_ScrumpVaz with the buy-side
                // types; any document type not named in either condition also gets the sell list.
                if (orderType == Document.ShopOrder || orderType == Document.TaxoShopOrder || orderType == Document.ReturnOfBuy || orderType == Document.ShopTaxOrder)
                    result = LoadSellPrice();
                else if (orderType == Document.BuyOrder || orderType == Document.ShopBuyOrder || orderType == Document.ShopTaxBuyOrder || orderType == Document.AccDoc_ScrumpVaz)
                    result = LoadBuyPrice();
                else
                    result = LoadSellPrice();
                if (isLoadNone)
                    result.Add(new PriceTypeForDisplay(EnPriceType.none));
                // Sorting by the short value places none wherever its enum number falls, not
                // necessarily at the end.
                return result?.OrderBy(q => q.Value)?.ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            // Reached only after an exception; the list is returned as it stood, without the sort.
            return result;
        }
        /// <summary>
        /// Adds the ten sell price types in a fixed order, the two taxed ones first and then the
        /// eight without tax.
        /// </summary>
        private static List<PriceTypeForDisplay> LoadSellPrice()
        {
            List<PriceTypeForDisplay> result = new List<PriceTypeForDisplay>();
            try
            {
                result.Add(new PriceTypeForDisplay(EnPriceType.SellPrice1));
                result.Add(new PriceTypeForDisplay(EnPriceType.SellPrice2));
                result.Add(new PriceTypeForDisplay(EnPriceType.SellPrice1_WithoutTax));
                result.Add(new PriceTypeForDisplay(EnPriceType.SellPrice2_WithoutTax));
                result.Add(new PriceTypeForDisplay(EnPriceType.SellPrice3_WithoutTax));
                result.Add(new PriceTypeForDisplay(EnPriceType.SellPrice4_WithoutTax));
                result.Add(new PriceTypeForDisplay(EnPriceType.SellPrice5_WithoutTax));
                result.Add(new PriceTypeForDisplay(EnPriceType.SellPrice6_WithoutTax));
                result.Add(new PriceTypeForDisplay(EnPriceType.SellPrice7_WithoutTax));
                result.Add(new PriceTypeForDisplay(EnPriceType.SellPrice8_WithoutTax));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return result;
        }
        /// <summary>
        /// Adds the seven buy price types, including the three VAT and commission variants.
        /// </summary>
        private static List<PriceTypeForDisplay> LoadBuyPrice()
        {
            List<PriceTypeForDisplay> result = new List<PriceTypeForDisplay>();
            try
            {
                result.Add(new PriceTypeForDisplay(EnPriceType.BuyPrice));
                result.Add(new PriceTypeForDisplay(EnPriceType.BuyPrice2));
                result.Add(new PriceTypeForDisplay(EnPriceType.BuyPrice3));
                result.Add(new PriceTypeForDisplay(EnPriceType.BuyPrice4));
                result.Add(new PriceTypeForDisplay(EnPriceType.BuyPriceWithVatKarmozd));
                result.Add(new PriceTypeForDisplay(EnPriceType.BuyPriceWithVat));
                result.Add(new PriceTypeForDisplay(EnPriceType.BuyPriceWithoutVat));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return result;
        }
    }
}
