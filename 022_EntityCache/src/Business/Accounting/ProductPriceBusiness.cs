/*
 * Plain holder for a price, its title and its ordinal, tagged with the context guid given to the
 * constructor.
 */
using PacketParser.Entities.Interfaces;

namespace EntityCache.Business.Accounting
{
    public class ProductPriceBusiness : IHasContext
    {
        public ProductPriceBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public decimal Price { get; set; }

        public string PriceTitsl { get; set; }

        public int Ordinal { get; set; }
        public string ContextGuid { get; set; }
    }
}
