/*
 * Builds reports and single-record reads over PardakhtCheckSh rows in the accounting model
 * context, on top of the master PardakhtCheckSh repository. GetAllReportAsync narrows rows by
 * DateSaresid and an optional row limit, maps them to business objects, then groups the mapped
 * items by DateSarresidSh into per-date sums and counts. GetAsync reads one row under SQL Server
 * update and hold locks and, inside a named transaction, also stamps its modified column. Both
 * methods get their context from dbContext.GetContextAsync with tranName and dispose it themselves
 * only when tranName is empty.
 */
using JallaLio.Entities.Details;
using JallaLio.Model;
using JallaLio.Persistence.Repositories;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repository
{
    internal class PardakhtCheckShAccountingPersistanceRepository
        : PardakhtCheckShMasterPersistanceRepository
    {
        /// <summary>
        /// Set on the first Dispose call so that later calls return early and base.Dispose runs
        /// once.
        /// </summary>
        private bool _isDisposed;

        public PardakhtCheckShAccountingPersistanceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Any exception raised during disposal is logged and swallowed, so Dispose never throws to
        /// the caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;

                base.Dispose();
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        public async override Task<IEnumerable<PacketParser.BusinessLayer.Models.BedehiTalabModel>> GetAllReportAsync(PacketParser.Filters.BedehiTalabReportFilter filter, CancellationToken token, string tranName)
        {
            // When tranName is empty, this call owns the context and the finally block disposes
            // it.
            var context = (Acc_ModelContext)await dbContext
                .GetContextAsync(tranName,
                60000);

            try
            {
                IQueryable<PardakhtCheckSh> dbQuery = context.PardakhtCheckSh;

                if (filter != null)
                {
                    if (filter.DateFrom != null)
                    {
                        dbQuery = dbQuery?.Where(q => q.DateSaresid >= filter.DateFrom);
                    }
                    if (filter.DateTo != null)
                    {
                        dbQuery = dbQuery?.Where(q => q.DateSaresid <= filter.DateTo);
                    }

                    // A Count of zero or less means no limit; a Count of 50 keeps at most 50 rows
                    // after the date filters.
                    if (filter.Count > 0)
                    {
                        dbQuery = dbQuery?.Take((int)filter.Count);
                    }
                }
                // Any() runs its own query. When no rows match, the method returns null rather
                // than an empty sequence, so callers must check for null.
                if (dbQuery == null || !dbQuery.Any())
                {
                    return null;
                }

                var rec = await MapFromDatabase.MapListAsync(ContextGuid, dbQuery, tranName: tranName, token: token);
                // Grouping runs in memory on the mapped items. For example, three checks dated the
                // same day with prices 100, 200 and 300 produce one model with Sum 600 and Count
                // 3.
                var ret = rec.GroupBy(q => q.DateSarresidSh).Select(w => new PacketParser.BusinessLayer.Models.BedehiTalabModel
                {
                    DateSh = w.Key,
                    Sum = w.Sum(q => q.Price),
                    Count = w.Count()
                });
                return ret;
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");
                throw;
            }
            finally
            {
                // A context tied to a named transaction is left open for the rest of that
                // transaction.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
        }

        public async override Task<EntityCache.Business.PardakhtCheckShBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);

            using var monitor = new PacketParser.Entities.JaegerMonitor(nameof(GetAsync));
            try
            {
                // UPDLOCK with HOLDLOCK keeps an update lock on the row until the surrounding
                // transaction ends, so concurrent readers using the same hints wait. The guid is
                // passed as a query parameter.
                var masterDb = await context
                    .PardakhtCheckSh
                    .FromSqlRaw("select * from Acc_PardakhtCheckSh with (updlock, holdlock) where Guid={0}", guid).ToListAsync(token);
                // Throws if more than one row shares the Guid; returns null if none does.
                var recordDb = masterDb.SingleOrDefault();

                // Only inside a named transaction is the row's modified column set to the database
                // server's current time.
                if (!string.IsNullOrEmpty(tranName))
                {
                    await context.ExecuteNoneQueryAsync($"update Acc_PardakhtCheckSh set modified=getdate() where Guid='{guid}'", null, tranName, token, commandType: CommandType.Text);
                }

                // A missing row yields null instead of a mapped business object.
                return recordDb == null ? null : await MapFromDatabase.MapAsync(ContextGuid, recordDb, tranName: tranName, token: token);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
        }
    }
}
