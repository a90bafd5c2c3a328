/*
 * Declares a disposable contract for accounting, summary and server-status reports. Most members
 * are asynchronous reads that take a CancellationToken and a tranName string. The two conflict
 * reports give both parameters defaults, so they can be called with no arguments besides the Guid.
 * UpdateServerStatusAsync is the one member that writes, and it returns a ReturnedSaveFuncInfo
 * instead of report data.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Report;
using EntityCache.Models.Accounting;
using PacketParser;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.DepartmentEntitySummery;
using PacketParser.Filters;
 

namespace EntityCache.Core.Repository.Report
{
    public interface IReportRepository :  IDisposable
    {
        Task<IEnumerable<PacketParser.Records.Kardex.KardexAndAccountConflictRecord>> GetAllKardexAndAccountConflictAsync(Guid moeinGuid, CancellationToken token = default, string tranName = "");
        Task<IEnumerable<PacketParser.Records.DocumentRoundMismatchRecord>> GetAllDocumentRoundMismatchAsync(CancellationToken token = default, string tranName = "");

        /// <summary>
        /// Rows are selected by an EnBedehiTalabType value, two nullable date bounds and a short
        /// status code.
        /// </summary>
        Task<IEnumerable<BedehiTalabModel>> GetBedehiTalabReportAsync(
            EnBedehiTalabType type,
            DateTime? date1,
            DateTime? date2,
            short status,
            CancellationToken token, string tranName);

        Task<List<TarazHesabBusiness>> GetAllTarazHesabAsync(CancellationToken token, TarazHesabFilter filter, string tranName);
        Task<IEnumerable<AccountTreeModel>> GetAllAccountTreeAsync(CancellationToken token, string tranName);
        Task<PayamakManage> GetPayamakManageAsync(DateTime d1, DateTime d2, CancellationToken token, string tranName);
        Task<IEnumerable<SumKolBusiness>> GetSumKolListAsync(SumKolFilter filter, CancellationToken token, string tranName);

        Task<WebDepartmentEntitySummery> GetDepartmentEntitySummeryAsync(CancellationToken token,
            string tranName);
        Task<List<global::PacketParser.Records.OccasionCalendar.OccasionCalendarRecord>> GetOccasionCalendarListAsync(CancellationToken token, string tranName);
        /// <summary>
        /// Builds report models from the given ServerStatusForClient entries and an ENSource. The
        /// output type matches the input of UpdateServerStatusAsync, so these results can be passed
        /// straight back for saving.
        /// </summary>
        Task<List<ServerStatusReportModel>> GetServerStatusAsync(ENSource source, List<ServerStatusForClient> serverStatuses, CancellationToken token, string tranName);
        /// <summary>
        /// Persists the given report models and reports the outcome through the returned
        /// ReturnedSaveFuncInfo.
        /// </summary>
        Task<global::PacketParser.BusinessLayer.ReturnedSaveFuncInfo> UpdateServerStatusAsync(List<ServerStatusReportModel> list, CancellationToken token, string tranName);
    }
}
