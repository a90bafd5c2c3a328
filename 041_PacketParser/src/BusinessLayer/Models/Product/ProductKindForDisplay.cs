/*
 * Wraps an EnProductKind fixed at construction. KindForDisplay is recomputed on every read through
 * GetDisplay and then GetTranslate.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Product
{
    public class ProductKindForDisplay
    {
        public EnProductKind Kind { get; private set; }

        public string KindForDisplay
        {
            get { return Utilities.GetTranslate(Utilities.GetDisplay(Kind)); }
        }

        public ProductKindForDisplay(EnProductKind kind)
        {
            Kind = kind;
        }
    }
}
