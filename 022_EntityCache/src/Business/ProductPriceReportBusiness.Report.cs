/*
 * Turns a product and its price rows into one report row. The product fields are copied only when
 * the container holds a product. The price fields are filled only when there is at least one price
 * row. Otherwise the fields keep their default values.
 */
using EntityCache.Models.Accounting.Prd;
using PacketParser.DefaultsCoding;
using System;
using System.Linq;

namespace EntityCache.Business
{
    /// <summary>
    /// One row of the product price report built from a product and its price rows: the eight sale prices
    /// and quantities are those of the sale price levels 1 to 8, the kardex price the highest one of the rows.
    /// </summary>
    public partial class ProductPriceReportBusiness
    {
        public ProductPriceReportBusiness() { }

        public ProductPriceReportBusiness(string contextGuid, ProductPriceReportContainer container, ProductPriceReportConfig config)
        {
            var prd = container?.Product;
            if (prd != null)
            {
                Guid = prd.Guid;
                IdProduct = prd.IdProduct;
                Name = prd.Name;
                Description = prd.Description;
                GuidGroup = prd.GuidGroup;
                GuidVahed = prd.GuidVahed;
                VahedName = prd.VahedName;
                DiscountPercent = prd.DiscountPercent;
            }
            var prices = container?.PriceRelationList;
            // Stopping here also keeps Max from throwing on an empty sequence. Any product fields
            // set above stay set.
            if (prices == null || !prices.Any())
                return;
            KardexPrice = prices.Max(q => q.KardexPrice);
            var levels = ParentDefaults.PriceLevel;
            // The array order fixes the mapping: index 0 fills Sell1 and index 7 fills Sell8.
            var sell = new[] { levels.Sell1, levels.Sell2, levels.Sell3, levels.Sell4, levels.Sell5, levels.Sell6, levels.Sell7, levels.Sell8 };
            // When several rows share a level, the first one in list order wins. A level with no
            // row gives null, so rows[3] being null leaves Sell4 and Sell4Qt at their defaults.
            var rows = sell.Select(level => prices.FirstOrDefault(q => q.PriceLevelGuid == level)).ToArray();
            if (rows[0] != null) { Sell1 = rows[0].Price; Sell1Qt = rows[0].Quantity; }
            if (rows[1] != null) { Sell2 = rows[1].Price; Sell2Qt = rows[1].Quantity; }
            if (rows[2] != null) { Sell3 = rows[2].Price; Sell3Qt = rows[2].Quantity; }
            if (rows[3] != null) { Sell4 = rows[3].Price; Sell4Qt = rows[3].Quantity; }
            if (rows[4] != null) { Sell5 = rows[4].Price; Sell5Qt = rows[4].Quantity; }
            if (rows[5] != null) { Sell6 = rows[5].Price; Sell6Qt = rows[5].Quantity; }
            if (rows[6] != null) { Sell7 = rows[6].Price; Sell7Qt = rows[6].Quantity; }
            if (rows[7] != null) { Sell8 = rows[7].Price; Sell8Qt = rows[7].Quantity; }
        }
    }
}
