/*
 * Declares one calculation contract: an implementation takes a decimal amount and returns a
 * decimal result.
 */
using PacketParser.Entities;
using PacketParser.Entities.Accounting;

namespace EntityCache.Business.Accounting.Aghsat
{
    public interface IAghsatBusiness
    {
        decimal Calculate_VajheEltezam(decimal vajheltezam);
    }
}
