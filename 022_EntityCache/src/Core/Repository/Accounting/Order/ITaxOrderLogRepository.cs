/*
 * Declares the tax order log repository on top of ISyncRepository. Most members are scoped to one
 * order Guid: the last entry, listings, a report listing and the next ordinal. A filtered listing
 * and a removal by a list of Guids are also offered.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.OrderDepot;

namespace EntityCache.Core.Repository.Accounting.Order
{
    public interface ITaxOrderLogRepository : ISyncRepository<TaxOrderLogBusiness>
    {
        Task<TaxOrderLogBusiness> GetLastAsync(Guid orderGuid, CancellationToken token, string tranName);
        Task<IEnumerable<TaxOrderLogBusiness>> GetAllAsync(Guid orderGuid, CancellationToken token, string tranName);
        Task<IEnumerable<TaxOrderLogReportBusiness>> GetAllReportAsync(Guid orderGuid, CancellationToken token, string tranName);
        /// <summary>
        /// This GetAllAsync overload takes a TaxOrderLogFilter, and the token comes after the
        /// filter rather than first.
        /// </summary>
        Task<IEnumerable<TaxOrderLogBusiness>> GetAllAsync(PacketParser.Filters.TaxOrderLogFilter filter, CancellationToken token, string tranName);
        /// <summary>
        /// Removal is by a list of entry Guids, and the outcome is reported through
        /// ReturnedSaveFuncInfo.
        /// </summary>
        Task<ReturnedSaveFuncInfo> RemoveRangAsync(List<Guid> lstGuid, CancellationToken token, string tranName);
        /// <summary>
        /// The ordinal is returned as a short, not an int.
        /// </summary>
        Task<short> GetNextOrdinalAsync(Guid orderGuid, CancellationToken token, string tranName);
    }
}
