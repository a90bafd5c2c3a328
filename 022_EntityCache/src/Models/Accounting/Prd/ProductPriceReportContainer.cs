/*
 * Data contract bundling one ProductCompactBusiness with its list of PriceRelationModel entries.
 */
using EntityCache.Business;
using PacketParser.BusinessLayer.Models.Product;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace EntityCache.Models.Accounting.Prd
{
    [DataContract]
    public class ProductPriceReportContainer
    {
        [DataMember]
        public ProductCompactBusiness Product { get; set; } = null;
        [DataMember]
        public List<PriceRelationModel> PriceRelationList { get; set; }

        /// <summary>
        /// Leaves both Product and PriceRelationList null, so readers must check both before use.
        /// </summary>
        public ProductPriceReportContainer() { }

        /// <summary>
        /// Stores both references as given without copying the list, so later changes to that list
        /// show through this container.
        /// </summary>
        public ProductPriceReportContainer(ProductCompactBusiness product, List<PriceRelationModel> priceRelationList)
        {
            Product = product;
            PriceRelationList = priceRelationList;
        }
    }
}
