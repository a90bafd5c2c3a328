/*
 * Declares the Tolid repository, which pairs the entity and report types through IEntityRepository
 * and also implements IEditableDelivery.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository;
using EntityCache.Business.Accounting.Tolid;

namespace EntityCache.Core.Repository.Accounting.Tolid
{
    public interface ITolidRepository : IEntityRepository<TolidBusiness, TolidReportBusiness>,IEditableDelivery
    {
        /// <summary>
        /// Returns the next Id2 value as an int.
        /// </summary>
        Task<int> NextId2Async(CancellationToken token, string tranName);
        /// <summary>
        /// Both date bounds are nullable, so either may be passed as null.
        /// </summary>
        Task<IEnumerable<TolidReportBusiness>> GetAllReportAsync(DateTime? date1, DateTime? date2, CancellationToken token, string tranName);
        /// <summary>
        /// Offered alongside the getters inherited from IEntityRepository, keyed by Guid.
        /// </summary>
        Task<TolidBusiness> GetFromDbAsync(Guid guid, CancellationToken token, string tranName);
    }
}
