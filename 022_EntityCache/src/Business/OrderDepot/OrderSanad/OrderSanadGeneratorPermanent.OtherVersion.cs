/*
 * Declares OrderSanadGeneratorPermanent with no members of its own, so every step comes from
 * OrderSanadGeneratorBase.
 */
using EntityCache.Repository;
using Serilog;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;

namespace EntityCache.Business.OrderDepot.OrderSanad
{
    public class OrderSanadGeneratorPermanent : OrderSanadGeneratorBase
    {
    }
}
