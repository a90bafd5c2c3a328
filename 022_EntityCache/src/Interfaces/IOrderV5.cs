/*
 * Declares an order with a context and guid that exposes its Document type and price type.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Interfaces
{
    public interface IOrderV5 : IHasContext, IHasJustGuid
    {
        Document Type { get; set; }
        EnPriceType PriceType { get; set; }
    }
}
