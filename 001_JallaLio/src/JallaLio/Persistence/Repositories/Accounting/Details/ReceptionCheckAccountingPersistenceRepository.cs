/*
 * Loads reception checks for the accounting module, using a context taken per call from the shared
 * holder, either inside a named transaction or on its own. Each read method gets a context by
 * transaction name and casts it to the accounting model context. It then runs its query and maps
 * rows to business objects. When no transaction name was given, it disposes the context in a
 * finally block, so a context tied to a transaction stays open for the caller. Errors other than
 * cancellation are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Details;
using JallaLio.Model;
using EntityCache.Business;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Filters;

namespace JallaLio.Persistence.Repositories.Accounting.Details
{
    partial class ReceptionCheckAccountingPersistenceRepository : ReceptionCheckMasterPersistenceRepository
    {
        #region Constructor

        /// <summary>
        /// Set on the first Dispose call so that later calls return before disposing the base a
        /// second time.
        /// </summary>
        private bool _isDisposed;

        public ReceptionCheckAccountingPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        public override void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;

                base.Dispose();
            }
            catch (Exception ex)
            {
                // Failures while disposing are logged here rather than rethrown to the caller.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion

        #region Get

        public override async Task<ReceptionCheckBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            // The same 60000 timeout is used to get the context and for the monitor scope below.
            BaseModelContext baseModelContext =
                await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            Acc_ModelContext receptionCheckContext = (Acc_ModelContext)baseModelContext;
            using (new JaegerMonitor(timeout: 60000))
            {
                try
                {
                    // The updlock and holdlock hints make SQL Server hold an update lock on the
                    // matched row until the surrounding transaction ends, so other writers wait on
                    // it. The Guid is formatted into the SQL text in its standard string form.
                    List<ReceptionCheck> result = await receptionCheckContext.ReceptionCheck
                        .FromSqlRaw($"select * from Acc_ReceptionCheck with (updlock, holdlock) where Guid='{guid}'")
                        .ToListAsync(token).ConfigureAwait(false);
                    // SingleOrDefault gives null when no row matches and throws if more than one
                    // row has this Guid.
                    ReceptionCheck model = result.SingleOrDefault();
                    // The row's modified column is stamped with the server time only inside a
                    // named transaction.
                    if (!string.IsNullOrEmpty(tranName))
                    {
                        await receptionCheckContext.ExecuteNoneQueryAsync(
                            $"update Acc_ReceptionCheck set modified=getdate() where Guid='{guid}'", null, tranName,
                            token, commandType: System.Data.CommandType.Text).ConfigureAwait(false);
                    }
                    // A missing row returns null without mapping; otherwise the entity is mapped
                    // into its business form using this repository's ContextGuid.
                    return model == null
                        ? null
                        : await MapFromDatabase.MapAsync(ContextGuid, model, null, tranName, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown as is, so it never reaches the error log.
                    throw;
                }
                catch (Exception ex)
                {
                    Utilities.HandleSqlUserCancelledException(ex);
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // With a transaction name, the context belongs to that transaction and is left
                    // open for later calls; only calls without one dispose it here.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await receptionCheckContext.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        public override async Task<IEnumerable<ReceptionCheckReportBusiness>> GetAllAsync(CancellationToken token,
            string tranName, Guid? tafsilGuid)
        {
            BaseModelContext baseModelContext =
                await dbContext.GetContextAsync(tranName, 300000).ConfigureAwait(false);
            Acc_ModelContext accKhazaneContext = (Acc_ModelContext)baseModelContext;
            try
            {
                // Twenty queries run one after another on the same context, and each await
                // finishes before the next one starts.
                var result = await GetAllMojodDuringTheCourceAsync(accKhazaneContext, tafsilGuid)
                    .ConfigureAwait(false);
                // Union drops elements that the report type's equality treats as duplicates. The
                // other nineteen queries run only when this first result is not null.
                var reportBusinessModels = result != null
                    ? result.Union((await GetAllBargashtiDuringTheCourceAsync(accKhazaneContext, tafsilGuid).ConfigureAwait(false)))
                    .Union((await GetAllKharjShodeDuringTheCourceAsync(accKhazaneContext, tafsilGuid)
                        .ConfigureAwait(false)))
                    .Union((await GetAllVagozarShodeDuringTheCourceAsync(accKhazaneContext, tafsilGuid)
                        .ConfigureAwait(false)))
                    .Union((await GetAllNaghdShodeDuringTheCourceAsync(accKhazaneContext, tafsilGuid)
                        .ConfigureAwait(false)))
                    .Union((await GetAllBatelShodeDuringTheCourceAsync(accKhazaneContext, tafsilGuid)
                        .ConfigureAwait(false)))
                    .Union((await GetAllVosolShodeDuringTheCourceAsync(accKhazaneContext, tafsilGuid)
                        .ConfigureAwait(false)))
                    .Union((await GetAllMojodBeginningTheCourceAsync(accKhazaneContext, tafsilGuid)
                        .ConfigureAwait(false)))
                    .Union((await GetAllBargashtiBeginningTheCourceAsync(accKhazaneContext, tafsilGuid)
                        .ConfigureAwait(false)))
                    .Union((await GetAllKharjShodeBeginningTheCourceAsync(accKhazaneContext, tafsilGuid)
                        .ConfigureAwait(false)))
                    .Union((await GetAllVagozarShodeBeginningTheCourceAsync(accKhazaneContext, tafsilGuid)
                        .ConfigureAwait(false)))
                    .Union((await GetAllNaghdShodeBeginningTheCourceAsync(accKhazaneContext, tafsilGuid)
                        .ConfigureAwait(false)))
                    .Union((await GetAllBatelShodeBeginningTheCourceAsync(accKhazaneContext, tafsilGuid)
                        .ConfigureAwait(false)))
                    .Union((await GetAllVosolShodeBeginningTheCourceAsync(accKhazaneContext, tafsilGuid)
                        .ConfigureAwait(false)))
                    .Union((await GetAllEntezamiMojodDuringTheCourceAsync(accKhazaneContext, tafsilGuid)
                        .ConfigureAwait(false)))
                    .Union((await GetAllEntezamiMojodBeginningTheCourceAsync(accKhazaneContext, tafsilGuid)
                        .ConfigureAwait(false)))
                    .Union((await GetAllEntezamiOdatDuringTheCourceAsync(accKhazaneContext, tafsilGuid)
                        .ConfigureAwait(false)))
                    .Union((await GetAllOdatShodeDuringTheCourceAsync(accKhazaneContext, tafsilGuid)
                        .ConfigureAwait(false)))
                    .Union((await GetAllOdatShodeBeginingTheCourceAsync(accKhazaneContext, tafsilGuid)
                        .ConfigureAwait(false)))
                    .Union((await GetAllEntezamiOdatBeginningTheCourceAsync(accKhazaneContext, tafsilGuid)
                        .ConfigureAwait(false)))
                    : null;
                // The token is not passed to the helper queries, so cancellation is checked only
                // here, after all of them have finished.
                token.ThrowIfCancellationRequested();
                // ToList materializes the whole union chain before the finally block can dispose
                // the context.
                return reportBusinessModels.ToList();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Utilities.HandleSqlUserCancelledException(ex);
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await accKhazaneContext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }


        public override async Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(BedehiTalabReportFilter filter,
            CancellationToken token, string tranName)
        {
            BaseModelContext baseModelContext =
                await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            Acc_ModelContext accKhazaneContext = (Acc_ModelContext)baseModelContext;
            try
            {
                // Filters are added to the query, and nothing runs against the database until Any
                // below.
                IQueryable<ReceptionCheck> receptionCheckCashManagementQueryable = accKhazaneContext.ReceptionCheck;
                if (filter != null)
                {
                    if (filter.DateFrom.HasValue)
                        receptionCheckCashManagementQueryable = receptionCheckCashManagementQueryable?.Where(q => q.Date >= filter.DateFrom);
                    if (filter.DateTo.HasValue)
                        receptionCheckCashManagementQueryable = receptionCheckCashManagementQueryable?.Where(q => q.Date <= filter.DateTo);
                    // Take comes after the date filters and has no ordering, so the database
                    // decides which rows fall within the limit. A Count of zero or less applies no
                    // limit.
                    if (filter.Count > 0)
                        receptionCheckCashManagementQueryable = receptionCheckCashManagementQueryable?.Take((int) filter.Count);
                }

                // No match returns null rather than an empty sequence. Any costs one extra round
                // trip before the mapping query.
                if (receptionCheckCashManagementQueryable == null || !receptionCheckCashManagementQueryable.Any())
                    return null;

                List<ReceptionCheckBusiness> receptionCheckBusinesses = await MapFromDatabase.MapListAsync(ContextGuid,
                    receptionCheckCashManagementQueryable, null, tranName, token).ConfigureAwait(false);

                // Grouping runs in memory on the mapped list, keyed by the DateSh text. For
                // example, checks priced 100 and 250 on one DateSh and 40 on another give rows
                // with Count 2, Sum 350 and Count 1, Sum 40.
                var data = receptionCheckBusinesses.GroupBy(q => q.DateSh);

                // The Select is deferred but reads only the in-memory list, so enumerating it
                // after the context is disposed still works.
                return data?.Select(q => new BedehiTalabModel
                {
                    Count = q.Count(),
                    DateSh = q.Key,
                    Sum = q.Sum(p => p.Price)
                });
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Utilities.HandleSqlUserCancelledException(ex);
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await accKhazaneContext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        #endregion
    }
}
