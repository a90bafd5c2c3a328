using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Entities;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    /// <summary>
    /// Members of the newer ISanadRepository contract. The local table keeps voucher headers only
    /// (no voucher numbers, no sync state, no accounting views): the reports that need the
    /// accounting database are answered by the server, as the other report members of this
    /// repository are.
    /// </summary>
    partial class SanadPersistanceRepository
    {
        private const string ServerOnly = "This accounting report is kept by the server database, not by the local voucher table.";

        /// <summary>
        /// The vouchers of the local table that pass the filter's header conditions (date, sum,
        /// description, status, cashier).
        /// </summary>
        public async Task<IEnumerable<SanadReportBusiness>> GetAllAsync(PacketParser.Filters.SanadFilter filter, CancellationToken token, string tranName = "")
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            try
            {
                filter = filter ?? new PacketParser.Filters.SanadFilter();
                var desc = Text.FixString(filter.Description ?? "");
                var rows = await AsyncConnection.Table<Sanad>().ToListAsync();
                return rows.Where(x => x.Status == filter.Status
                                       && (filter.DateFrom == null || x.DateM >= filter.DateFrom)
                                       && (filter.DateTo == null || x.DateM <= filter.DateTo)
                                       && (filter.SumFrom == 0 || x.Sum >= filter.SumFrom)
                                       && (filter.SumTo == 0 || x.Sum <= filter.SumTo)
                                       && (desc == "" || (x.Description ?? "").Contains(desc))
                                       && (filter.SanadStatus == null || x.SanadSt == filter.SanadStatus)
                                       && (filter.CashierGuid == null || x.UserGuid == filter.CashierGuid))
                    .OrderBy(x => x.DateM)
                    .Select(x => new SanadReportBusiness(ContextGuid)
                    {
                        Guid = x.Guid,
                        DateM = x.DateM,
                        DateSh = x.DateSh,
                        Description = x.Description,
                        SanadId = x.Id,
                        SanadSt = x.SanadSt,
                        UserGuid = x.UserGuid,
                        Modified = x.Modified,
                        Sum = x.Sum,
                    }).ToList();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return new List<SanadReportBusiness>();
            }
        }

        /// <summary>
        /// Saves the voucher with its lines through the table save.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(SanadBusiness item, EnSystem system, int oldSanadNo, CancellationToken token, string tranName,
            IEnumerable<ViewSanadDetailCoverBusiness> lst, params Tuple<Document, Guid>[] autoSanadItemsForSave)
            => SaveAsync(item, (short)3, tranName);

        // The local voucher table is not synchronised with the server, so it has nothing to send
        // and no send state to record.
        public Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName = "") => Task.FromResult(new List<Guid>());
        public Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, short tryCount, string tranName = "") => Task.FromResult(new ReturnedSaveFuncInfo());
        public Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, CancellationToken token, string tranName = "") => Task.FromResult(new ReturnedSaveFuncInfo());
        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "") => Task.FromResult(new ReturnedSaveFuncInfo());

        /// <summary>
        /// Voucher numbers are not stored on the local headers, so no two can repeat.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveDuplicateSanadNoAsync(CancellationToken token, string tranName = "") => Task.FromResult(new ReturnedSaveFuncInfo());

        // As the other accounting reports of this repository: answered by the server only.
        public Task<int> UpdateVSanadDetailAsync(short mode, Guid asGuid, int sanadNo, int oldSanadNo, string oldDateSh, Guid cashierGuid, short tryCount, CancellationToken token, string tranName = "")
            => throw new NotSupportedException(ServerOnly);
        public Task<List<SanadDetRoznameKolBusiness>> GetAllSanadDetRoznameKolAsync(DateTime date1, DateTime date2, string tranName = "", CancellationToken token = default)
            => throw new NotSupportedException(ServerOnly);
        public Task<int> CountOfAutoSanadWithDiffrentDateAsync(int sanadNo, DateTime dateM, Guid asGuid1, short asType1, Guid asGuid2, short asType2, CancellationToken token, string tranName = "")
            => throw new NotSupportedException(ServerOnly);
        public Task<SanadBusiness> GetEkhtetamieSanadAsync(CancellationToken token, string tranName = "")
            => throw new NotSupportedException(ServerOnly);
        public Task<List<Sanad_DetBusiness>> GetSanadTempAsync(CancellationToken token, string tranName = "")
            => throw new NotSupportedException(ServerOnly);
        public Task<DateTime?> GetSanadBargashtDateAsync(decimal price, Guid debitTafsilGuid, Guid creditTafsilGuid, int sanadNo, CancellationToken token, string tranName = "")
            => throw new NotSupportedException(ServerOnly);
        public Task<List<Sanad_DetBusiness>> GetSanadTemporaryAsync(CancellationToken token, string tranName = "")
            => throw new NotSupportedException(ServerOnly);
        public Task<IEnumerable<SanadGhestViewModel>> GetAllSanadGhestAsync(Guid sanadGuid, CancellationToken token, string tranName = "")
            => throw new NotSupportedException(ServerOnly);
    }
}
