/*
 * Wraps an EnProductType fixed at construction. TypeForDisplay translates its display text through
 * GetDisplay and GetTranslate on every read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Product
{
    public class ProductTypeForDisplay
    {
        public EnProductType Type { get; private set; }
        public string TypeForDisplay { get { return Utilities.GetTranslate(Utilities.GetDisplay(Type)); } }

        public ProductTypeForDisplay(EnProductType type)
        {
            Type = type;
        }
    }
}
