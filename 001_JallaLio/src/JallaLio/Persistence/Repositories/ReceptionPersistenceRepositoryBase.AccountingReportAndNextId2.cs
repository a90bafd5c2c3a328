using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SharedAccEntityFramworkPersistence.Entities;
using SharedAccEntityFramworkPersistence.Entities.Accounting;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Khazane;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    public abstract partial class ReceptionPersistenceRepositoryBase : IReceptionRepository, IEntityRepository<ReceptionBusiness, ReceptionReportBusiness>, IEditableDelivery, IDisposable
    {
#if false // another version's report (fiscal-year ids, reason lists): the context holds no GetReceptionAccountingReport and nothing calls it
        public async Task<List<ReceptionReportBusiness>> GetReceptionAccountingReportAsync(
            int? year,
            long? yearId, 
            int? fromDate,
            int? toDate,
            long? fromSanadId, 
            long? toSanadId, 
            int? accYear, 
            int? accType, 
            int? periodCode, 
            List<long?> reasonIdList,
            CancellationToken token = default(CancellationToken),
            string transaction = null, int? month = null, int? contractTypeId = null)
        {
            // string.Join throws when reasonIdList is null, so callers must pass a list. Null
            // filters become empty segments. year, month, transaction and contractTypeId are not
            // part of this name.
            string tranName = "GetReceptionAccountingReportAsync" + "|" + yearId + "|" + fromDate + "|" + toDate + "|" + fromSanadId +
                   "|" + toSanadId + "|" + accYear + "|" + accType + "|" + periodCode + "|" + string.Join("|", reasonIdList);

            using (var db = await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false))
            {
                return await db.GetReceptionAccountingReport(year, yearId, fromDate, toDate, fromSanadId, toSanadId, accYear, accType, periodCode, reasonIdList, contractTypeId).ConfigureAwait(false);
            }
        }
#endif

        public Task<int> NextId2Async(CancellationToken token, string tranName) => NextId2Async(null, token, tranName);
        public async Task<int> NextId2Async(int? statusId, CancellationToken token = default(CancellationToken), string tranName = null)
        {
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            using (new JaegerMonitor(nameof(NextId2Async), GetSourceFilePath(), 60000))
            {
                try
                {
                    try
                    {
                        // A null statusId makes this comparison false, so the range lookup is
                        // skipped and numbering falls through to highest-plus-one.
                        if (statusId > 0)
                        {
                            var status = await db.SanadStatusReport.FindAsync(statusId.Value).ConfigureAwait(false);
                            if (status?.Id2From > 0)
                            {
                                // Every Id2 value is loaded into memory, and each candidate number
                                // does a linear search of that list.
                                var usedIds = await db.Receptions.Select(q => q.Id2).ToListAsync(token).ConfigureAwait(false);
                                // The upper bound is exclusive, so Id2To itself is never handed
                                // out. For example, Id2From 100 and Id2To 105 checks only 100
                                // through 104.
                                for (var id = status.Id2From.Value; id < status.Id2To.Value; id++)
                                {
                                    if (!usedIds.Contains((int)id))
                                        return (int)id;
                                }
                                // When every number in the range is taken, numbering falls
                                // through to the highest in use plus one below.
                            }
                        }

                        // When the range rule does not apply, the next number is one past the
                        // highest in use. An empty table starts at 1.
                        var last = await db.Receptions.OrderByDescending(x => x.Id2).Take(1).FirstOrDefaultAsync(token).ConfigureAwait(false);
                        if (last == null)
                            return 1;
                        return last.Id2 + 1;
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // These two driver messages are rethrown as cancellation, so callers
                        // handle them the same way as a cancelled token and they are not logged.
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                            throw new OperationCanceledException();
                        WebErrorLog.Instance.StartLog(ex, "");
                        throw;
                    }
                }
                finally
                {
                    // The context is disposed only when no transaction name was passed. A named
                    // context is left open for whoever owns that transaction.
                    if (string.IsNullOrEmpty(tranName))
                        await db.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        private static string GetSourceFilePath([CallerFilePath] string path = "") => path;
    }
}
