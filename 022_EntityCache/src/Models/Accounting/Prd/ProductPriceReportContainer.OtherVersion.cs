/*
 * Groups a compact product business object with its list of price relation models for a product
 * price report.
 */
using EntityCache.Business;
using PacketParser.BusinessLayer.Models.Product;
using System.Collections.Generic;

namespace EntityCache.Models.Accounting.Prd
{
    public class ProductPriceReportContainer
    {
        public ProductCompactBusiness Product { get; set; }
        public List<PriceRelationModel> PriceRelationList { get; set; }
    }
}
