/*
 * Extends the IRepository contract for OrderAbadBusiness with one lookup keyed by a detail Guid
 * together with a Document value for the order type.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.OrderDepot;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository
{
    public interface IOrderAbadRepository : IRepository<OrderAbadBusiness>
    {
        Task<OrderAbadBusiness> GetAsync(Guid DetailGuid, Document OrderType, CancellationToken token, string tranName);

    }
}
