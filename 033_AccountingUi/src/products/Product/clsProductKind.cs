/*
 * Pairs a product kind with its display text, which Utilities.GetDisplay computes again on every
 * read.
 */
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.Products.Product
{
    public class clsProductKind
    {
        public EnProductKind Kind { get; private set; }
        public string KindForDisplay => Utilities.GetDisplay(Kind);
        public clsProductKind(EnProductKind kind)
        {
            Kind = kind;
        }
    }
}
