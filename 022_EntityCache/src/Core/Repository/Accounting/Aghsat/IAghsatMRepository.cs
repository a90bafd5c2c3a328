/*
 * Declares the data-access contract for AghsatMBusiness records. On top of the sync and
 * IEditableDelivery contracts, it adds lookups by id2, by group Guid and by filter, plus delayed,
 * unpaid, report and summary queries. Every member is asynchronous and takes a CancellationToken
 * and a tranName string, so callers pass one cancellation token and one tranName through each
 * call.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Aghsat;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;

namespace EntityCache.Core.Repository.Accounting.Aghsat
{
    /// <summary>
    /// Joins ISyncRepository&lt;AghsatMBusiness&gt; with IEditableDelivery, so an implementer must
    /// supply the members of both contracts as well as those below.
    /// </summary>
    public interface IAghsatMRepository:ISyncRepository<AghsatMBusiness>,IEditableDelivery
    {
        Task<int> NextId2Async(CancellationToken token,string tranName);
        Task<AghsatMBusiness> GetByGroupGuidAsync(Guid groupGuid,CancellationToken token,string tranName);
        Task<IEnumerable<AghsatMBusiness>> GetAllByGroupGuidAsync(Guid groupGuid, CancellationToken token, string tranName);
        Task<IEnumerable<AghsatMDelayModel>> GetAllDelayedInstallmentsAsync(PacketParser.Filters.Configs.AghsatMDelayedConfig config, CancellationToken token, string tranName);
        /// <summary>
        /// Both hGuid and hesabType are nullable, so either may be passed as null. The result is a
        /// List rather than a plain IEnumerable.
        /// </summary>
        Task<List<AghsatMBusiness>> GetAllNotPayedAsync(Nullable<Guid> hGuid,Nullable<HesabType> hesabType,CancellationToken token,string tranName);
        Task<IEnumerable<AghsatMBusiness>> GetAllAsync(CancellationToken token,AghsatMFilter filter,string tranName);
        Task<AghsatMBusiness> GetAsync(int id2,CancellationToken token,string tranName);

        Task<int> GetCountByHGuidAsync(Guid tafsilGuid,CancellationToken token,string tranName);
        Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(BedehiTalabReportFilter filter,CancellationToken token, string tranName);

        /// <summary>
        /// Both date bounds are nullable, so either may be passed as null.
        /// </summary>
        Task<IEnumerable<AghsatMSummaryViewModel>> GetSummaryAsync(Nullable<DateTime> date1,Nullable<DateTime> date2, CancellationToken token,string tranName);
    }
}
