/*
 * Builds the list of price types a user may choose for a document type. Purchase documents get the
 * buy set; sales documents, any other type and a missing type get the sell set. An optional none
 * entry can be added, and the list is sorted by numeric value. Each entry wraps one EnPriceType
 * and exposes its number and display title.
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
        #region Constructors

        public PriceTypeForDisplay(EnPriceType priceType)
        {
            PriceType = priceType;
        }

        #endregion

        #region Property
        public EnPriceType PriceType { get; private set; }

        /// <summary>
        /// Underlying enum number, used as the sort key in GetPriceType.
        /// </summary>
        public short Value => (short)PriceType;

        public string Title => PriceType.GetDisplay();

        #endregion

        /// <summary>
        /// Only the four purchase document types take the buy list. If an exception occurs, it is
        /// logged and the list as it stood is returned, possibly unsorted.
        /// </summary>
        public static List<PriceTypeForDisplay> GetPriceType(Document? orderType, bool isLoadNone, bool loadLastSell = true)
        {
            var res = new List<PriceTypeForDisplay>();

            try
            {
                // This early return skips both the none entry and the sort, so isLoadNone is
                // ignored and the list keeps insertion order.
                if (orderType == null)
                {
                    res = LoadSellPrice(loadLastSell);
                    return res;
                }

                if (
                    orderType == Document.SalesOrder || orderType == Document.SalesInvoice ||
                    orderType == Document.SalesReturn || orderType == Document.SalesInvoiceReturn
                )
                {
                    res = LoadSellPrice(loadLastSell);
                }
                else if (
                    orderType == Document.PourchaseOrder || orderType == Document.PurchaseInvoice ||
                    orderType == Document.PurchaseReturn || orderType == Document.OutPurchaseInvoice
                )
                {
                    res = LoadBuyPrice();

                }
                else
                {
                    res = LoadSellPrice(loadLastSell);

                }

                // none is appended last and then moved to its numeric position by the sort below.
                if (isLoadNone)
                    res.Add(new PriceTypeForDisplay(EnPriceType.none));

                res = res?.OrderBy(q => q.Value)?.ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return res;
        }

        #region Private Method

        /// <summary>
        /// When loadLastSell is true, the two last-sell types come before the eight fixed sell and
        /// unit prices, giving ten entries. When it is false, the list has eight.
        /// </summary>
        private static List<PriceTypeForDisplay> LoadSellPrice(bool loadLastSell)
        {
            var res = new List<PriceTypeForDisplay>();

            try
            {
                if (loadLastSell)
                {
                    res.Add(new PriceTypeForDisplay(EnPriceType.LastSellToAll));
                    res.Add(new PriceTypeForDisplay(EnPriceType.LastSellExit));
                }

                res.Add(new PriceTypeForDisplay(EnPriceType.BuyPrice));
                res.Add(new PriceTypeForDisplay(EnPriceType.SellPrice));
                res.Add(new PriceTypeForDisplay(EnPriceType.BuyExitPrice));
                res.Add(new PriceTypeForDisplay(EnPriceType.SellExitPrice));
                res.Add(new PriceTypeForDisplay(EnPriceType.UnitPrice1));
                res.Add(new PriceTypeForDisplay(EnPriceType.UnitPrice2));
                res.Add(new PriceTypeForDisplay(EnPriceType.UnitPrice3));
                res.Add(new PriceTypeForDisplay(EnPriceType.UnitPrice4));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return res;
        }

        /// <summary>
        /// Returns the seven fixed buy-side types and takes no options.
        /// </summary>
        private static List<PriceTypeForDisplay> LoadBuyPrice()
        {
            var res = new List<PriceTypeForDisplay>();

            try
            {
                res.Add(new PriceTypeForDisplay(EnPriceType.HeadBuyPrice));
                res.Add(new PriceTypeForDisplay(EnPriceType.HeadBuyPrice2));
                res.Add(new PriceTypeForDisplay(EnPriceType.HeadBuyPrice3));
                res.Add(new PriceTypeForDisplay(EnPriceType.HeadBuyPrice4));
                res.Add(new PriceTypeForDisplay(EnPriceType.LastBuy));
                res.Add(new PriceTypeForDisplay(EnPriceType.NotGroup1));
                res.Add(new PriceTypeForDisplay(EnPriceType.NotGroup2));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return res;
        }

        #endregion

    }
}
