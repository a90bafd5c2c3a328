/*
 * Pairs a price with a role name. The price is stored unchanged and run through FixDecimal(18, 3)
 * on each read.
 */
using PacketParser.BusinessLayer;

namespace PacketParser.Entities.Product
{
    public class ProductPrice
    {
        private decimal price;
        public decimal Price { get => price.FixDecimal(18, 3); set => price = value; }
        public string WordPressRoleName { get; set; }

    }
}
