/*
 * Stores and reads PrdAnbarGardani master records through an Entity Framework context looked up by
 * transaction name, and keeps their PrdAnbarGardaniDet detail rows in step through an injected
 * detail repository and, on removal, a serial repository. Reads load entities, map them to
 * business objects with the nested mapper, and then hand each result to the detail repository to
 * load its details. Writes go the other way: the master is mapped and upserted, then its details
 * are replaced. Read methods dispose the context in their finally block only when the transaction
 * name is empty. SaveAsync, RemoveAsync, SetSanadNoAsync and ChangeStatusIdAsync reject an empty
 * transaction name. Failures are logged and then either rethrown or folded into a
 * ReturnedSaveFuncInfo, and two specific message texts are turned into OperationCanceledException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData;
using PacketParser.Filters;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting;

namespace JallaLio.Persistence.Repositories.Accounting
{
    /// <summary>
    /// Abstract base that holds the shared CRUD, numbering, type, date and status updates, and
    /// leaves report building, filtered detail retrieval and closing-record listing to subclasses.
    /// The primary-constructor parameters feed the base repository and the two repository fields
    /// below.
    /// </summary>
    internal abstract class PrdAnbarGardaniPersistenceRepositoryBase(ContextHolder db, IPrdAnbargardaniDetRepository prdAnbargardaniDetRepository) : PersistenceSyncRepository<PrdAnbarGardaniBusiness, PrdAnbarGardani>(db), IPrdAnbarGardaniRepository, IEditableDelivery
    {
        #region Properties

        /// <summary>
        /// Built from the same ContextHolder and owned by this instance. RemoveAsync uses it to
        /// delete serial records, and Dispose disposes it and clears the field.
        /// </summary>
        protected PrdSerialPersistanceRepositoryBase _serialRepo = new PrdSerialPersistanceRepository(db);

        /// <summary>
        /// SaveAsync uses this detail repository to replace details, and the single-item and list
        /// reads use it to attach details. This instance disposes it.
        /// </summary>
        protected IPrdAnbargardaniDetRepository prdAnbarGardaniDet = prdAnbargardaniDetRepository;

        /// <summary>
        /// Fixed to true. The entity mapped here does carry the Modified and StatusId columns, and
        /// the mapper copies both.
        /// </summary>
        public override bool HasModified => true;

        public override bool HasStatus => true;

        /// <summary>
        /// One mapper instance serves all three mapping directions. Dispose sets it to null, so
        /// MapFromDatabase, MapToDatabase and MapToReport return null after disposal.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// Set by the first Dispose call, so any later call returns at once.
        /// </summary>
        public bool IsDisposed { get; private set; }

        public override IItemAsyncMapper<PrdAnbarGardani, PrdAnbarGardaniBusiness> MapFromDatabase =>
            Mapper;

        public override IItemAsyncMapper<PrdAnbarGardaniBusiness, PrdAnbarGardani> MapToDatabase =>
            Mapper;

        public IItemAsyncMapper<PrdAnbarGardani, PrdAnbarGardaniReportBusiness> MapToReport => Mapper;

        #endregion

        public abstract Task<PrdAnbarGardaniReportBusiness> GetReportAsync(Guid guid, CancellationToken token,
            string tranName);

        public abstract Task<List<PrdAnbarGardaniDetBusiness>> GetAllAsync(PrdAnbarGardaniBusiness master,
            AnbarGardaniFilter filter, CancellationToken token, string tranName);

        /// <summary>
        /// Writes SanadNo onto an existing master. It loads the row with FindAsync, which checks
        /// tracked entities before querying, then upserts it through AddOrUpdateAsync. A guid with
        /// no row does not throw to the caller: the failure ends up logged and carried in the
        /// returned ret.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid, int sanadNo,
            CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // The context is looked up by transaction name and is not disposed in this method,
                // so its lifetime stays with whoever owns that transaction.
                var dbcontext = (Acc_ModelContext) await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var q = await dbcontext.PrdAnbarGardani.FindAsync(guid).ConfigureAwait(false);
                q.SanadNo = sanadNo;
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(q, guid).ConfigureAwait(false));
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        #region implemented methods

        /// <summary>
        /// Upserts the master, then replaces all of its detail rows: every existing detail for the
        /// guid is removed before the current list is saved. Unlike the other write methods, an
        /// unexpected exception is both recorded in ret and rethrown, so callers see it as an
        /// exception and never receive that ret.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(PrdAnbarGardaniBusiness item, CancellationToken token,
            string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var dbcontext = (Acc_ModelContext) await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                // A new document gets its Guid here, before mapping. That way the master row and
                // each detail's MasterGuid below share the same value.
                if (item.Guid == Guid.Empty)
                    item.Guid = Guid.NewGuid();

                // Besides copying fields, mapping to the database resolves SanadNo by calling
                // GetSanadNumberAsync on the business object, and derives DateUtc from DateM.
                var dbItem = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token)
                                                .ConfigureAwait(false);
                ret.AddReturnedValue(
                    await dbcontext.AddOrUpdateAsync(dbItem, dbItem.Guid)
                                   .ConfigureAwait(false));
                // If the master upsert reported an error, the details are left untouched and that
                // error is returned at once.
                if (ret.HasError)
                    return ret;
                // Existing details of this master are deleted first. When ListAnbarGardaniDet is
                // null or empty, the document is left with no details at all.
                ret.AddReturnedValue(await prdAnbarGardaniDet.RemoveAsync(item.Guid, 0, token, tranName)
                                                           .ConfigureAwait(false));
                var listDet = item.ListAnbarGardaniDet;
                if (listDet?.Any() == true)
                {
                    foreach (var i in item.ListAnbarGardaniDet)
                    {
                        // Each detail is pointed at the master's Guid. This matters for a new
                        // document, whose Guid was only generated a few lines above.
                        i.MasterGuid = item.Guid;
                    }

                    ret.AddReturnedValue(await prdAnbarGardaniDet
                                               .SaveAsync(item.ListAnbarGardaniDet
                                                              .ToList(), item.Guid,
                                                          0, token, tranName).ConfigureAwait(false));
                }
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                ret.AddReturnedValue(e);
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Loads every master row, maps them all to business objects, then loads details for each
        /// one in turn, which costs one detail call per master. The value returned by the detail
        /// repository call is not used, so the call is relied on for its effect on the object
        /// passed in.
        /// </summary>
        public override async Task<IEnumerable<PrdAnbarGardaniBusiness>> GetAllAsync(CancellationToken token,
            string tranName)
        {
            using var monitor = new JaegerMonitor();
            // The context is fetched outside the try so that the finally block can dispose it. A
            // failure while fetching it therefore escapes without being logged.
            var dbcontext = (Acc_ModelContext) await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var q = await dbcontext.PrdAnbarGardani.ToListAsync(token).ConfigureAwait(false);
                var query = await MapFromDatabase.MapListAsync(ContextGuid, q, tranName: tranName, token: token)
                                                 .ConfigureAwait(false);
                foreach (var i in query)
                {
                    await prdAnbarGardaniDet.GetAllAsync(i, token, tranName).ConfigureAwait(false);
                }

                return query;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                // These two message texts are treated as cancellation and rethrown as
                // OperationCanceledException without logging. Any other exception is logged and
                // rethrown as it is.
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                // Without a transaction name the context belongs to this call and is disposed
                // here. With a name it is left open for its owner.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Marks the master and all of its detail rows for deletion, and removes each detail's
        /// serial records through _serialRepo. EF Core's Remove and RemoveRange only mark entities,
        /// so the rows are deleted when the context is next saved. Errors are logged and returned
        /// in ret, not thrown.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, CancellationToken token,
            string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var dbcontext = (Acc_ModelContext) await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var q =
                    await dbcontext.PrdAnbarGardani.SingleOrDefaultAsync(p => p.Guid == guid, token)
                                   .ConfigureAwait(false);
                // A missing master is not an error: an empty result is returned and no detail or
                // serial rows are touched.
                if (q == null)
                    return ret;

                dbcontext.PrdAnbarGardani.Remove(q);

                // detQuery is a deferred query. The foreach runs it once to visit the details, and
                // RemoveRange enumerates it again to get the rows it marks.
                var detQuery = dbcontext.Set<PrdAnbarGardaniDet>().Where(x => x.MasterGuid == guid);
                foreach (var i in detQuery)
                {
                    // Serial records are removed by each detail's guid under the
                    // PrdAnbarGardaniDet document kind, and any errors are merged into ret.
                    if (i != null)
                        ret.AddReturnedValue(await _serialRepo
                                                   .RemoveRangAsync(i.Guid, Document.PrdAnbarGardaniDet, token,
                                                                    tranName).ConfigureAwait(false));
                }

                dbcontext.Set<PrdAnbarGardaniDet>().RemoveRange(detQuery);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        /// <summary>
        /// Returns null when no row has this guid. Otherwise it returns the mapped master after the
        /// detail repository has been called on it to load its details.
        /// </summary>
        public override async Task<PrdAnbarGardaniBusiness> GetAsync(Guid guid, CancellationToken token,
            string tranName)
        {
            using var monitor = new JaegerMonitor();
            var dbcontext = (Acc_ModelContext) await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var q = await dbcontext.PrdAnbarGardani.FirstOrDefaultAsync(x => x.Guid == guid, token)
                                       .ConfigureAwait(false);
                if (q == null)
                    return null;

                var ret = await MapFromDatabase.MapAsync(ContextGuid, q, tranName: tranName, token: token)
                                               .ConfigureAwait(false);
                await prdAnbarGardaniDet.GetAllAsync(ret, token, tranName).ConfigureAwait(false);
                return ret;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Same flow as GetAsync(Guid), but matched on Number. If several rows share a Number,
        /// FirstOrDefaultAsync without an ordering returns whichever row the database yields first.
        /// </summary>
        public async Task<PrdAnbarGardaniBusiness> GetByNumberAsync(int number, CancellationToken token,
            string tranName)
        {
            using var monitor = new JaegerMonitor();
            var dbcontext = (Acc_ModelContext) await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var q = await dbcontext.PrdAnbarGardani.FirstOrDefaultAsync(x => x.Number == number, token)
                                       .ConfigureAwait(false);
                if (q == null)
                    return null;

                var ret = await MapFromDatabase.MapAsync(ContextGuid, q, tranName: tranName, token: token)
                                               .ConfigureAwait(false);
                await prdAnbarGardaniDet.GetAllAsync(ret, token, tranName).ConfigureAwait(false);
                return ret;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Because this overload is chosen by its int parameter, GetAsync(5, ...) searches SanadNo,
        /// not Guid or Number. It returns null when nothing matches.
        /// </summary>
        public async Task<PrdAnbarGardaniBusiness> GetAsync(int sanadNumber, CancellationToken token,
            string tranName)
        {
            using var monitor = new JaegerMonitor();
            var dbcontext = (Acc_ModelContext) await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var q = await dbcontext.PrdAnbarGardani.FirstOrDefaultAsync(x => x.SanadNo == sanadNumber, token)
                                       .ConfigureAwait(false);
                if (q == null)
                    return null;

                var ret = await MapFromDatabase.MapAsync(ContextGuid, q, tranName: tranName, token: token)
                                               .ConfigureAwait(false);
                await prdAnbarGardaniDet.GetAllAsync(ret, token, tranName).ConfigureAwait(false);
                return ret;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Picks the next Number. A positive statusId whose SanadStatusReport has a positive
        /// Id2From makes the method search that report's range for a free value. Any other case
        /// goes straight to the highest Number plus one.
        /// </summary>
        public async Task<int> NextNumberAsync(int? statusId, CancellationToken token,
            string tranName)
        {
            var dbcontext = (Acc_ModelContext) await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using var monitor = new JaegerMonitor();
            var ret = 0;
            try
            {
                SanadStatusReport statusReport = null;
                // On an int? this comparison is false for null, so a null statusId skips the
                // lookup just as 0 or a negative value does.
                if (statusId > 0)
                {
                    statusReport = await dbcontext.SanadStatusReport.FindAsync(statusId.Value).ConfigureAwait(false);
                }

                // A missing report and a null Id2From both give false here, so neither triggers
                // the range search.
                if (statusReport?.Id2From > 0)
                {
                    // Every Number is loaded into memory and each candidate is checked with
                    // List.Contains. The search therefore costs roughly the table size times the
                    // length of the range.
                    var query = await dbcontext.PrdAnbarGardani
                                               .Select(q => q.Number)
                                               .ToListAsync(token)
                                               .ConfigureAwait(false);

                    // For example, with a range of 100..105 and the numbers 100 and 101 already
                    // used, the result is 102. If every number in the range is taken, numbering
                    // falls through to max(Number) + 1 below.
                    for (var i = statusReport.Id2From.Value; i <= statusReport.Id2To.Value; i++)
                    {
                        if (!query.Contains((int) i))
                        {
                            return (int) i;
                        }
                    }
                }

                // The highest Number is read with a descending order and Take(1). On an empty
                // table SingleOrDefaultAsync yields null, giving 0 + 1 = 1; if the highest is 57,
                // the result is 58.
                var q = await dbcontext.PrdAnbarGardani.OrderByDescending(x => x.Number).Take(1)
                                       .SingleOrDefaultAsync(token).ConfigureAwait(false);
                ret = (q?.Number ?? 0) + 1;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
            }

            return ret;
        }

        /// <summary>
        /// Calls the base class GetAsync directly, skipping the override above, so this path does
        /// not call the detail repository itself.
        /// </summary>
        public Task<PrdAnbarGardaniBusiness> GetFromDbAsync(Guid guid, CancellationToken token, string tranName)
        {
            return base.GetAsync(guid, token, tranName);
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Releases the owned repositories and the mapper only once. Exceptions raised during
        /// disposal are logged rather than rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                // The flag is set before anything is released, so a repeated call returns early
                // even if a later step here throws.
                IsDisposed = true;
                _serialRepo?.Dispose();
                _serialRepo = null;
                prdAnbarGardaniDet?.Dispose();
                prdAnbarGardaniDet = null;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        #endregion

        /// <summary>
        /// Builds a filtered query ordered by DateM and maps the rows straight to
        /// PrdAnbarGardaniReportBusiness, without loading any details. It returns null rather than
        /// an empty list when nothing matches or when cancellation was already requested before the
        /// rows load.
        /// </summary>
        public virtual async Task<List<PrdAnbarGardaniReportBusiness>> GetAllAsync(AnbarGardaniFilter filter,
            CancellationToken token, string tranName)
        {
            var dbcontext = (Acc_ModelContext) await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var query = (IQueryable<PrdAnbarGardani>) dbcontext.PrdAnbarGardani;
                // Description is normalised with FixString and split into words, and each nonempty
                // word adds its own Where, so every word must match. For example, two words need
                // rows matching the first and also the second. A word matches when Description
                // contains it or when its ParseToInt value equals Number.
                if (!string.IsNullOrEmpty(filter.Description))
                    foreach (var word in filter.Description.FixString().SplitString())
                    {
                        if (!string.IsNullOrEmpty(word))
                            query = query?.Where(p =>
                                p.Description.Contains(word) ||
                                p.Number == word.ParseToInt());
                    }

                if (filter.DateFrom != null)
                    query = query?.Where(q => q.DateM >= filter.DateFrom.Value);

                if (filter.DateTo != null)
                    query = query?.Where(q => q.DateM <= filter.DateTo.Value);

                if (filter.Type != null)
                    query = query?.Where(q => (int?) q.Type == (int?) filter.Type);

                // A null or non-positive StatusId applies no status filter.
                if (filter?.StatusId > 0)
                {
                    query = query?.Where(q => q.StatusId == filter.StatusId.Value);
                }

                query = query?.OrderBy(x => x.DateM);
                // Any() runs a separate existence query before ToListAsync loads the rows, so a
                // non-empty result takes two round trips.
                if (query != null && query.Any())
                {
                    if (token.IsCancellationRequested)
                        return null;

                    var mapper = MapToReport;
                    var contextGuid = ContextGuid;
                    var x = await query.ToListAsync(token).ConfigureAwait(false);
                    var lst = await mapper.MapListAsync(contextGuid, x, tranName: tranName, token: token).ConfigureAwait(false);
                    return lst;
                }

                return null;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// These overloads take tryCount, do not use it, and forward to the versions without it.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName) => SetSaveResultAsync(item, token, tranName);
        public Task<ReturnedSaveFuncInfo> UpdateTypeAsync(Guid guid, SanadType type, CancellationToken token, short tryCount, string tranName) => UpdateTypeAsync(guid, type, token, tranName);
        public abstract Task<List<PacketParser.Records.AnbarGardani.AnbarGardaniEkhtetamRecord>> GetAllEkhtetamRecordsAsync(CancellationToken token, string tranName);
        // The database store keeps no cache of its own; the cache repository in front of it does.
        public Task Add2CacheAsync(PrdAnbarGardaniBusiness item, CancellationToken token, string tranName) => Task.CompletedTask;
        public Task ClearCachedItemAsync(Guid guid, CancellationToken token, string tranName) => Task.CompletedTask;
        public Task ClearCachedAsync(CancellationToken token, string tranName) => Task.CompletedTask;

        /// <summary>
        /// Delegates to the base class SetSaveResult. The tryCount overload above also ends up
        /// here.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token,
            string tranName)
        {
            return base.SetSaveResult(item, token, tranName);
        }

        /// <summary>
        /// Returns the DptGuid of one detail row, read straight from the context rather than
        /// through the detail repository. It returns Guid.Empty when no detail has that guid.
        /// </summary>
        public async Task<Guid> GetDepotGuidAsync(Guid detailGuid, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var context = (Acc_ModelContext) await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var q = await context.PrdAnbarGardaniDet.FirstOrDefaultAsync(x => x.Guid == detailGuid, token)
                                     .ConfigureAwait(false);
                if (q == null)
                    return Guid.Empty;

                return q.DptGuid;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Sets the Type of a master. Every exception, including cancellation, goes to the single
        /// general catch, so it is logged and returned in res rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateTypeAsync(Guid guid, SanadType type, CancellationToken token,
            string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var context = (Acc_ModelContext) await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                // Only one document may hold the opening type and only one the closing type.
                // Any existing holder of the requested type is set back to temporary before the
                // target document takes it.
                if (type == SanadType.Eftetahiye || type == SanadType.Ekhtetamiye)
                {
                    // If the target document already holds the requested type, it is reset to
                    // Movaghat here as well, and then set back to the requested type below.
                    var x = context.PrdAnbarGardani.Where(q => (int) q.Type == (int) type);
                    if (x != null && x.Any())
                    {
                        foreach (var i in x)
                        {
                            i.Type = SanadType.Movaghat;
                            res.AddReturnedValue(await context.AddOrUpdateAsync(i, i.Guid).ConfigureAwait(false));
                        }
                    }
                }

                // A guid with no row still leaves the resets above in place, and the method
                // returns without an error.
                var q = await context.PrdAnbarGardani.FindAsync(guid).ConfigureAwait(false);
                if (q is not null)
                {
                    q.Type = type;
                    res.AddReturnedValue(await context.AddOrUpdateAsync(q, q.Guid).ConfigureAwait(false));
                }
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }

            return res;
        }

        /// <summary>
        /// Explicit interface implementation, reachable only through IEntityRepository. It selects
        /// non-temporary masters whose ServerStatus is ServerRejected,
        /// ChangedInClientAndWaitingForSend or ServerError, maps them without details, and returns
        /// null when none qualify.
        /// </summary>
        async Task<List<PrdAnbarGardaniBusiness>> IEntityRepository<PrdAnbarGardaniBusiness, PrdAnbarGardaniReportBusiness>.GetAllNotSentAsync(
            CancellationToken token, string tranName)
        {
            var dbcontext = (Acc_ModelContext) await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using var monitor = new JaegerMonitor();

            try
            {
                // ToList runs synchronously, so this query blocks the calling thread and does not
                // observe the token.
                var q = dbcontext.PrdAnbarGardani?
                                 .Where(e => e.IsTemp == false &&
                                             (e.ServerStatus == ServerStatusForClient.ServerRejected ||
                                              e.ServerStatus == ServerStatusForClient.ChangedInClientAndWaitingForSend ||
                                              e.ServerStatus == ServerStatusForClient.ServerError)).ToList();
                if (q == null || !q.Any())
                    return null;

                var lst = await MapFromDatabase.MapListAsync(ContextGuid, q, tranName: tranName, token: token)
                                               .ConfigureAwait(false);
                return lst;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") ||
                    e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Changes only DateM. DateUtc, which the mapper derives from DateM when a business object
        /// is saved, is left as stored. A missing guid returns an empty result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateDateAsync(Guid guid, DateTime date, CancellationToken token,
            string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var context = (Acc_ModelContext) await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                var q = await context.PrdAnbarGardani.FindAsync(guid).ConfigureAwait(false);
                if (q is not null)
                {
                    q.DateM = date;
                    res.AddReturnedValue(await context.AddOrUpdateAsync(q, q.Guid).ConfigureAwait(false));
                }
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }

            return res;
        }

        /// <summary>
        /// Changes StatusId, stamps Modified with local time and sets ServerStatus to
        /// ChangedInClientAndWaitingForSend, so the row qualifies for GetAllNotSentAsync once it is
        /// saved and is not temporary. A missing guid returns an empty result, and Update only
        /// marks the entity as changed.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ChangeStatusIdAsync(Guid guid, int statusId, CancellationToken token,
            string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var monitor = new JaegerMonitor();
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var context = (Acc_ModelContext) await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var q = await context.PrdAnbarGardani.FindAsync(guid).ConfigureAwait(false);
                if (q == null)
                    return res;

                // statusId is narrowed to short. In C#'s default unchecked context a value above
                // 32767 wraps, so 40000 becomes -25536.
                q.StatusId = (short) statusId;
                q.Modified = DateTime.Now;
                q.ServerStatus = ServerStatusForClient.ChangedInClientAndWaitingForSend;
                context.Update(q);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }

            return res;
        }


        #region mapper

        /// <summary>
        /// Private mapper covering all three directions. Each single-item MapAsync returns null for
        /// a null source. Otherwise it fills a new instance, or overwrites the one passed in, and
        /// returns it.
        /// </summary>
        private class mapper : IItemAsyncMapper<PrdAnbarGardaniBusiness, PrdAnbarGardani>,
                               IItemAsyncMapper<PrdAnbarGardani, PrdAnbarGardaniBusiness>,
                               IItemAsyncMapper<PrdAnbarGardani, PrdAnbarGardaniReportBusiness>
        {
            #region Implementation of IItemAsyncMapper<PrdAnbarGardaniBusiness,PrdAnbarGardani>

            public async Task<PrdAnbarGardani> MapAsync(string contextGuid, PrdAnbarGardaniBusiness source,
                                                   PrdAnbarGardani destination = null, string tranName = "",
                                                   CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    // A destination passed in is overwritten field by field and is the same object
                    // returned.
                    destination ??= new PrdAnbarGardani();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateM = source.DateM;
                    destination.DateSabt = source.DateSabt;
                    destination.Number = source.Number;
                    destination.Type = source.Type;
                    // SanadNo comes from the business object's GetSanadNumberAsync rather than
                    // from a plain property, and this await is what makes this direction
                    // asynchronous.
                    destination.SanadNo = await source.GetSanadNumberAsync(token, tranName).ConfigureAwait(false);
                    destination.SanadSt = source.SanadSt;
                    destination.KasrDebitTafsilGuid = source.KasrDebitTafsilGuid;
                    destination.KasrDebitMoeinGuid = source.KasrDebitMoeinGuid;
                    destination.KasrCreditTafsilGuid = source.KasrCreditTafsilGuid;
                    destination.KasrCreditMoeinGuid = source.KasrCreditMoeinGuid;
                    destination.EzafeDebitTafsilGuid = source.EzafeDebitTafsilGuid;
                    destination.EzafeCreditTafsilGuid = source.EzafeCreditTafsilGuid;
                    destination.EzafeDebitMoeinGuid = source.EzafeDebitMoeinGuid;
                    destination.EzafeCreditMoeinGuid = source.EzafeCreditMoeinGuid;
                    destination.KasrSum = source.KasrSum;
                    destination.EzafeSum = source.EzafeSum;
                    destination.IsTemp = source.IsTemp;
                    destination.UserGuid = source.UserGuid;
                    destination.Description = source.Description;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.StatusId = source.StatusId;
                    // MetaData is stored as a JSON string, and the reverse mapper reads it back as
                    // AnbarGardaniMetaData.
                    destination.MetaData = source.MetaData.ToStringJson();
                    // DateUtc is always derived from DateM, so any DateUtc set on the business
                    // object is not used when saving. DateTime.ToUniversalTime treats a value of
                    // Unspecified kind as local time.
                    destination.DateUtc = destination.DateM.ToUniversalTime();
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }

                return destination;
            }

            #endregion

            #region Implementation of IItemAsyncMapper<PrdAnbarGardani,PrdAnbarGardaniBusiness>

            public async Task<PrdAnbarGardaniBusiness> MapAsync(string contextGuid, PrdAnbarGardani source,
                                                           PrdAnbarGardaniBusiness destination = null,
                                                           string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    // ContextGuid is assigned even when a destination was supplied, so a reused
                    // object takes on the caller's context.
                    destination ??= new PrdAnbarGardaniBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateM = source.DateM;
                    destination.DateSabt = source.DateSabt;
                    destination.Number = source.Number;
                    destination.SanadNo = source.SanadNo;
                    destination.SanadSt = source.SanadSt;
                    destination.KasrDebitTafsilGuid = source.KasrDebitTafsilGuid;
                    destination.KasrDebitMoeinGuid = source.KasrDebitMoeinGuid;
                    destination.KasrCreditTafsilGuid = source.KasrCreditTafsilGuid;
                    destination.KasrCreditMoeinGuid = source.KasrCreditMoeinGuid;
                    destination.EzafeDebitTafsilGuid = source.EzafeDebitTafsilGuid;
                    destination.EzafeCreditTafsilGuid = source.EzafeCreditTafsilGuid;
                    destination.EzafeDebitMoeinGuid = source.EzafeDebitMoeinGuid;
                    destination.EzafeCreditMoeinGuid = source.EzafeCreditMoeinGuid;
                    destination.UserGuid = source.UserGuid;
                    destination.Description = source.Description;
                    // Every object read from the database is marked Synced, whatever its
                    // ServerStatus, which is copied separately below.
                    destination.ChangeStatus = EntityChangeSt.Synced;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.IsTemp = source.IsTemp;
                    destination.StatusId = source.StatusId;
                    destination.MetaData = source.MetaData.FromJson<AnbarGardaniMetaData>();
                    destination.Type = source.Type;
                    destination.DateUtc = source.DateUtc;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }

                return destination;
            }

            /// <summary>
            /// Report mapping has no awaits, so it runs synchronously and wraps its result in
            /// Task.FromResult.
            /// </summary>
            public Task<PrdAnbarGardaniReportBusiness> MapAsync(string contextGuid, PrdAnbarGardani source,
                                                           PrdAnbarGardaniReportBusiness destination = null,
                                                           string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    destination ??= new PrdAnbarGardaniReportBusiness();
                    destination.Guid = source.Guid;
                    destination.DateM = source.DateM;
                    destination.Number = source.Number;
                    destination.SanadNo = source.SanadNo;
                    destination.KasrSum = source.KasrSum;
                    destination.EzafeSum = source.EzafeSum;
                    destination.Description = source.Description;
                    destination.ServerStatus = source.ServerStatus;
                    destination.IsTemp = source.IsTemp;
                    // UserName falls back to an empty string when CashierItem is null.
                    destination.UserName = source.CashierItem?.Name ?? "";
                    destination.StatusId = source.StatusId;
                    destination.Type = source.Type;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }

                return Task.FromResult(destination);
            }

            #endregion

            #region List mapping

            /// <summary>
            /// All three list methods delegate to MapperUtilities with this mapper and a fixed 20,
            /// and none of them passes the token on.
            /// </summary>
            public Task<List<PrdAnbarGardani>> MapListAsync(string contextGuid,
                                                       IEnumerable<PrdAnbarGardaniBusiness> source,
                                                       List<PrdAnbarGardani> destination = null,
                                                       string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<PrdAnbarGardaniBusiness, PrdAnbarGardani>(source, contextGuid,
                    this, destination, tranName, 20);
            }

            public Task<List<PrdAnbarGardaniBusiness>> MapListAsync(string contextGuid,
                                                               IEnumerable<PrdAnbarGardani> source,
                                                               List<PrdAnbarGardaniBusiness> destination = null,
                                                               string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<PrdAnbarGardani, PrdAnbarGardaniBusiness>(source, contextGuid,
                    this, destination, tranName, 20);
            }

            public Task<List<PrdAnbarGardaniReportBusiness>> MapListAsync(string contextGuid,
                                                                     IEnumerable<PrdAnbarGardani> source,
                                                                     List<PrdAnbarGardaniReportBusiness> destination =
                                                                         null,
                                                                     string tranName = "",
                                                                     CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<PrdAnbarGardani, PrdAnbarGardaniReportBusiness>(source,
                    contextGuid, this, destination, tranName, 20);
            }

            #endregion
        }

        #endregion
    }
}
