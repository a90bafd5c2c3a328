/*
 * Implements the report repository as a thin wrapper that forwards each accounting, calendar,
 * SMS-management and server-status query to an inner repository. It keeps no cache of its own.
 * Most methods throw ObjectDisposedException once IsDisposed is true. Dispose flips that flag,
 * disposes the inner repository and clears the reference. Errors raised inside Dispose are logged
 * rather than passed on. GetPayamakManageAsync also logs and rethrows errors raised while it
 * starts the call.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Report;
using EntityCache.Core.Repository.Report;
using EntityCache.Models.Accounting;
using PacketParser;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.DepartmentEntitySummery;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Report
{
    public class ReportCacheRepository : IReportRepository, IDisposable
    {
        /// <summary>
        /// Set to true by the first Dispose call and never cleared. The guards in the query methods
        /// read it through IsDisposed.
        /// </summary>
        private bool _isDisposed = false;
        public bool IsDisposed { get { return _isDisposed; } }

        private IReportRepository _dbRepository;

        public ReportCacheRepository(IReportRepository dbRepository, int CachingTimeSeconds)
        {
            // Only the repository is kept, and this object disposes it in Dispose.
            _dbRepository = dbRepository;
        }

        public void Dispose()
        {
            try
            {
                if (_isDisposed) return;

                // Marked disposed before the inner disposal, so a repeated or nested call returns
                // at the check above.
                _isDisposed = true;

                // If the inner repository is null, disposal of it is skipped, and the reference is
                // cleared either way.
                _dbRepository?.Dispose();
                _dbRepository = null;
            }
            catch (Exception e1)
            {
                // The exception is logged and not rethrown, so a failure in the inner disposal
                // does not escape this method. The flag stays true.
                Log.Error(e1, "");
            }
        }

        /// <summary>
        /// The moein Guid selects which conflicts the inner repository reports. The records are
        /// returned unchanged.
        /// </summary>
        public Task<IEnumerable<PacketParser.Records.Kardex.KardexAndAccountConflictRecord>> GetAllKardexAndAccountConflictAsync(Guid moeinGuid, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);
            return _dbRepository.GetAllKardexAndAccountConflictAsync(moeinGuid, token, tranName);
        }

        public Task<IEnumerable<PacketParser.Records.DocumentRoundMismatchRecord>> GetAllDocumentRoundMismatchAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);
            return _dbRepository.GetAllDocumentRoundMismatchAsync(token, tranName);
        }

        /// <summary>
        /// The type, optional date range and status are forwarded as is, and the inner repository
        /// applies the filtering.
        /// </summary>
        public Task<IEnumerable<BedehiTalabModel>> GetBedehiTalabReportAsync(EnBedehiTalabType type, DateTime? date1, DateTime? date2, short status, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return _dbRepository.GetBedehiTalabReportAsync(type, date1, date2, status, token, tranName);
        }

        /// <summary>
        /// The token comes first in this signature, ahead of the filter. The arguments are
        /// forwarded in the same order.
        /// </summary>
        public Task<List<TarazHesabBusiness>> GetAllTarazHesabAsync(CancellationToken token, TarazHesabFilter filter, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return _dbRepository.GetAllTarazHesabAsync(token, filter, tranName);
        }

        public Task<IEnumerable<AccountTreeModel>> GetAllAccountTreeAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

            return _dbRepository.GetAllAccountTreeAsync(token, tranName);
        }

        public Task<PayamakManage> GetPayamakManageAsync(DateTime d1, DateTime d2, CancellationToken token, string tranName)
        {
            // The try block covers only the guard and the synchronous part of the inner call. A
            // failure that happens later inside the returned task reaches the caller through the
            // task and is not logged here.
            try
            {
                if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);

                return _dbRepository.GetPayamakManageAsync(d1, d2, token, tranName);
            }
            catch (Exception exc)
            {
                // A disposed-object error or a synchronous failure is logged and then rethrown to
                // the caller.
                Log.Error(exc, "");
                throw;
            }
        }

        public Task<IEnumerable<SumKolBusiness>> GetSumKolListAsync(SumKolFilter filter, CancellationToken token, string tranName)
        {
            // Forwards the filter and token and returns the inner repository's list task directly.
            return _dbRepository.GetSumKolListAsync(filter, token, tranName);
        }

        public Task<WebDepartmentEntitySummery> GetDepartmentEntitySummeryAsync(CancellationToken token, string tranName)
        {
            return _dbRepository.GetDepartmentEntitySummeryAsync(token, tranName);
        }

        /// <summary>
        /// The global:: prefix forces lookup from the root namespace, so PacketParser here cannot
        /// bind to a namespace of the same name nested under the current one.
        /// </summary>
        public Task<List<global::PacketParser.Records.OccasionCalendar.OccasionCalendarRecord>> GetOccasionCalendarListAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);
            return _dbRepository.GetOccasionCalendarListAsync(token, tranName);
        }

        /// <summary>
        /// The source and the client-supplied statuses are passed to the inner repository, which
        /// builds the report models.
        /// </summary>
        public Task<List<ServerStatusReportModel>> GetServerStatusAsync(ENSource source, List<ServerStatusForClient> serverStatuses, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);
            return _dbRepository.GetServerStatusAsync(source, serverStatuses, token, tranName);
        }

        /// <summary>
        /// The list of report models is handed to the inner repository, and its save result is
        /// returned as is.
        /// </summary>
        public Task<global::PacketParser.BusinessLayer.ReturnedSaveFuncInfo> UpdateServerStatusAsync(List<ServerStatusReportModel> list, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(this.GetType().Name);
            return _dbRepository.UpdateServerStatusAsync(list, token, tranName);
        }
    }
}
