/*
 * Declares the contract for product units, built on the same sync, delivery-edit, guid and
 * non-guid bases as the product group repository.
 */
using EntityCache.Business;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository
{
    public interface IProductVahedRepository : ISyncRepository<PrdVahedBusiness>, PacketParser.Entities.Interfaces.IEditableDelivery, IRepository<PrdVahedBusiness>, INoGuidRepository<PrdVahedBusiness>, IDisposable
    {
        /// <summary>
        /// Adds only a lookup by name on top of its bases.
        /// </summary>
        Task<PrdVahedBusiness> GetAsync(string name, CancellationToken token = default, string tranName = "");
    }
}
