using PacketParser.Entities.Interfaces;
using System;

namespace EntityCache.Business
{
    /// <summary>
    /// One product row of the list that IProductRepository.GetAllWebProductsAsync returns for
    /// fitting the products to the web pages.
    /// </summary>
    public class ProductReportBusiness : IHasContext
    {
        public ProductReportBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public string ContextGuid { get; set; }
        public Guid Guid { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
