/*
 * Repository contract for HesabGroupBusiness that adds two list queries and a code generator
 * scoped to a type Guid.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding.ReportsT;
using PacketParser.Filters.Hotel;

namespace EntityCache.Core.Repository.Accounting
{
    public interface IHesabGroupRepository : IRepository<HesabGroupBusiness>, INoGuidRepository<HesabGroupBusiness>
    {
        Task<IEnumerable<HesabGroupBusiness>> GetAllAsync(Guid? hesabTypeGuid, bool? status, CancellationToken token, string tranName);
        /// <summary>
        /// Yields the next int code within the group type given by typeGuid.
        /// </summary>
        Task<int> GetNextCodeHesabGroupAsync(Guid typeGuid, CancellationToken token, string tranName);
        /// <summary>
        /// Token and transaction name have defaults, so a caller may pass only the HesabGroupFilter
        /// and get report rows back.
        /// </summary>
        Task<IEnumerable<HesabGroupReportBusiness>> GetAllAsync(HesabGroupFilter filter, CancellationToken token = default,
            string tranName = "");
    }
}
