/*
 * Extends the PardakhtCheckShMasterPersistanceRepository base with a dispose guard and two reads:
 * a report that groups PardakhtCheckSh rows by DateSarresidSh into count-and-sum buckets, and a
 * single-row read that takes update and hold locks. Both reads get their context from the shared
 * ContextHolder by tranName. When tranName is null or empty, the call owns the context and
 * disposes it in finally; otherwise the context belongs to the named transaction and stays open.
 * Cancellation passes through unchanged, and two known connection messages are turned into
 * OperationCanceledException before any logging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Details;
using JallaLio.Model;
using JallaLio.Persistence.Repositories;
using EntityCache.Business;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Filters;

namespace JallaLio.Persistence.Repository
{

	internal partial class PardakhtCheckShAccountingPersistanceRepository : PardakhtCheckShMasterPersistanceRepository
        {
        #region Properties

        /// <summary>
        /// Set on the first Dispose call, so any later call returns at once instead of disposing
        /// the base a second time.
        /// </summary>
        private bool _isDisposed;

        #endregion

        #region Constructor

        public PardakhtCheckShAccountingPersistanceRepository(ContextHolder db) : base(db)
            {
            }

        #endregion

        #region Dispose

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
            catch (Exception ex)
            {
                // Dispose logs failures and swallows them, so callers never get an exception from
                // it.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion

        #region Get Functions

        public override async Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(BedehiTalabReportFilter filter, CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
	            // The filters below compose onto this query, and it runs in the database only when
	            // Any or the mapper enumerates it.
	            IQueryable<PardakhtCheckSh> resultQuery = context.PardakhtCheckSh;
	            if (filter != null)
                {
                    if (filter.DateFrom.HasValue)
                    {
                        resultQuery = resultQuery?.Where(q => q.DateSaresid >= filter.DateFrom);
                    }

                    if (filter.DateTo.HasValue)
                    {
                        resultQuery = resultQuery?.Where(q => q.DateSaresid <= filter.DateTo);
                    }

                    // Take is applied after both date filters, so Count limits the rows that
                    // match; for example, Count 10 keeps at most ten rows in the date range. No
                    // ordering is applied first.
                    if (filter.Count > 0)
                    {
                        resultQuery = resultQuery?.Take((int)filter.Count);
                    }
                }

                // When no row matches, the method returns null rather than an empty sequence, so
                // callers must check for null. Any sends its own query before the mapping query.
                if (resultQuery == null || !resultQuery.Any())
                {
                    return null;
                }

                var result = await MapFromDatabase.MapListAsync(ContextGuid, resultQuery, null, tranName, token).ConfigureAwait(false);

                // Grouping runs in memory on the mapped items. For example, three items sharing
                // one DateSarresidSh with Price 100, 200 and 300 give one model with Count 3 and
                // Sum 600. The Select is deferred and runs again on each enumeration.
                return result.GroupBy(q => q.DateSarresidSh).Select(q => new BedehiTalabModel()
                {
                    Count = q.Count(),
                    DateSh = q.Key,
                    Sum = q.Sum(p => p.Price),
                });
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                // Messages are matched as text, so only these two phrases become cancellation;
                // every other error is logged and rethrown unchanged.
                if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                // Runs on every exit path, including rethrown errors, so an owned context is
                // always released.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }


        public override async Task<EntityCache.Business.PardakhtCheckShBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            using (new JaegerMonitor())
            {
                try
                {
					// updlock and holdlock make SQL Server hold an update lock on the row, or on
					// the key range if no row matches, until the surrounding transaction ends. The
					// {0} placeholder is sent as a database parameter.
					var result = await context.PardakhtCheckSh.FromSqlRaw("select * from Acc_PardakhtCheckSh with (updlock, holdlock) where Guid={0}", guid).ToListAsync(token).ConfigureAwait(false);
					// SingleOrDefault throws if more than one row has this Guid and returns null
					// when none does.
					var firstOrDefault = result.SingleOrDefault();

                    // Inside a named transaction, the row's modified column is set to the server
                    // time. Outside one, nothing is written.
                    if (!string.IsNullOrEmpty(tranName))
                    {
                        await context.ExecuteNoneQueryAsync($"update Acc_PardakhtCheckSh set modified=getdate() where Guid='{guid}'", null, tranName, token, commandType: System.Data.CommandType.Text).ConfigureAwait(false);
                    }

                    // A missing row returns null without calling the mapper.
                    return firstOrDefault == null ? null : await MapFromDatabase.MapAsync(ContextGuid, firstOrDefault, null, tranName, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        #endregion
    }
}
