/*
 * Reads and writes DepEnteghal header rows and their DepEnteghalDet detail rows through an
 * Acc_ModelContext that it gets from a shared ContextHolder. Each database method asks the holder
 * for a context by tranName. Read methods dispose that context afterwards only when tranName is
 * null or empty, while write methods require a non-empty tranName and leave the context open.
 * Loaded rows go through the nested mapper into DepEnteghalBusiness objects, and each result is
 * then handed to the detail repository; saving goes the other way, mapping to an entity, storing
 * it, then replacing its details. Dispose must come last, since it releases and clears the holder
 * that every other member relies on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PacketParser.Entities;
using EntityCache.Core;
using EntityCache.Business.Accounting;
using PacketParser.Mapping;
using Microsoft.EntityFrameworkCore;
using EntityCache;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Filters;
using JallaLio.Model;

namespace JallaLio.Persistence.Repositories.Accounting
{
    /// <summary>
    /// Database Manipulate Class
    /// </summary>
    internal class DepEnteghalPersistenceRepository : EntityCache.Core.Repository.Accounting.IDepEnteghalRepository
    {
        #region Private Field 
        /// <summary>
        /// Detail repository built on the same ContextHolder as this class. SaveAsync uses it to
        /// remove and re-save detail rows, and the Get methods pass each loaded header to its
        /// GetAllAsync.
        /// </summary>
        DepEnteghalDetPersistenceRepository depEnteghalDet;
        /// <summary>
        /// Serial repository on the same holder. RemoveAsync calls it once for each detail row,
        /// passing Document.CheckSerialFactor, before those detail rows are marked for deletion.
        /// </summary>
        protected readonly PrdSerialPersistanceRepositoryBase _serialRepo;
        #endregion
        #region propertys

        /// <summary>
        /// Set by the first Dispose call, so any later call returns at once.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Source of every Acc_ModelContext used here. Dispose sets it to null, and after that
        /// Context, ContextGuid and every database method throw a null reference error.
        /// </summary>
        private ContextHolder dbContext;
        public WebContextHolder Context => dbContext.Context;
        /// <summary>
        /// Guid of the holder's current context. It is passed to every mapper call and is the key
        /// for ClsCache.GetCache in the report query.
        /// </summary>
        public string ContextGuid { get => dbContext.Context.Guid; }
        /// <summary>
        /// Both mapper properties default to separate instances of the nested mapper class, one for
        /// each direction. They are settable, so another mapping can be assigned in place of the
        /// default.
        /// </summary>
        public IItemAsyncMapper<Entities.Accounting.DepEnteghal, DepEnteghalBusiness> MapFromDatabase { get; set; } = new mapper();
        public IItemAsyncMapper<DepEnteghalBusiness, Entities.Accounting.DepEnteghal> MapToDatabase { get; set; } = new mapper();
        #endregion

        #region Constructors
        /// <summary>
        /// Both helper repositories are created from the same holder, so a tranName passed on to
        /// them refers to this same ContextHolder.
        /// </summary>
        public DepEnteghalPersistenceRepository(ContextHolder db)
        {
            dbContext = db;
            depEnteghalDet = new DepEnteghalDetPersistenceRepository(db);
            _serialRepo = new PrdSerialPersistanceRepository(db);

        }

        #endregion

        /// <summary>
        /// Counts headers without loading them. A null status counts every row; true or false
        /// counts only the rows whose Status equals that value.
        /// </summary>
        public async Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
        {
            int ret = 0;
            // This local dbContext hides the field of the same name; the field is used only to
            // obtain it.
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                if (status == null)
                    ret = dbContext.DepEnteghals.Count();
                else if (status == true)
                    ret = dbContext.DepEnteghals.Count(q => q.Status == true);
                else
                    ret = dbContext.DepEnteghals.Count(q => q.Status == false);
            }
            catch (OperationCanceledException)//each body can be is cancelled
            {
                throw;
            }
            catch (Exception exp)//each body can be is cancelled
            {
                // Exceptions with either of these messages are turned into an
                // OperationCanceledException and are not logged, so callers handle them as
                // cancellation rather than as a failure.
                if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(exp);

                throw;
            }
            finally
            {
                // The context is disposed only when no transaction was named; under a named
                // transaction it stays open for the caller's later calls with that name.
                if (String.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync().ConfigureAwait(false);
            }

            return ret;
        }

        /// <summary>
        /// Requires a named transaction, because it writes through that context and never disposes
        /// it. The header is stored first, then its details are replaced, and each step's result is
        /// merged into ret.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(DepEnteghalBusiness item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var jaegerTran = new JaegerMonitor("SaveAsync");
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var dbItem = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token).ConfigureAwait(false);

                // The mapped entity is passed to AddOrUpdateAsync along with its own Guid.
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(dbItem, dbItem.Guid).ConfigureAwait(false));
                // Every stored detail under item.Guid is removed before the new list is saved. A
                // detail dropped from LstEnteghalDet therefore does not survive the save.
                ret.AddReturnedValue(await depEnteghalDet.RemoveAsync(item.Guid, token, tranName).ConfigureAwait(false));
                // The null-conditional passes null instead of throwing when LstEnteghalDet is
                // null; the detail repository's SaveAsync decides what a null list means.
                ret.AddReturnedValue(await depEnteghalDet.SaveAsync(item.LstEnteghalDet?.ToList(), item.Guid, token, tranName).ConfigureAwait(false));
            }
            catch (ThreadAbortException)
            {
                // A thread abort is reported in ret as a cancelled-token error rather than thrown.
                // An OperationCanceledException, by contrast, is rethrown unchanged.
                ret.AddErrorTokenIsCancelled();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                // Other errors are logged and added to ret, then rethrown, so on this path the
                // caller gets the exception and not ret.
                WebErrorLog.Instance.StartLog(exp);
                ret.AddReturnedValue(exp);
                throw;
            }
            return ret;
        }

        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<DepEnteghalBusiness> items, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Loads the entire DepEnteghals table and maps it, then awaits the detail repository's
        /// GetAllAsync for each mapped header in turn. The awaited result of that call is not used;
        /// the list as mapped is what is returned.
        /// </summary>
        public async Task<IEnumerable<DepEnteghalBusiness>> GetAllAsync(CancellationToken token, string tranName)
        {
            using var jaegerTran = new JaegerMonitor("GetAllAsync");

            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // ToList runs synchronously and does not take the token, so the whole table is in
                // memory before mapping starts.
                var query = await MapFromDatabase.MapListAsync(ContextGuid, dbcontext.DepEnteghals.ToList(), tranName: tranName, token: token).ConfigureAwait(false);
                foreach (var q in query)
                {
                    await depEnteghalDet.GetAllAsync(q, token, tranName).ConfigureAwait(false);
                }
                return query;
            }
            catch (OperationCanceledException)//each body can be is cancelled
            {
                throw;
            }
            catch (Exception exp)//each body can be is cancelled
            {
                if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
            }

        }

        /// <summary>
        /// Alias for GetAsync by Guid, including its null result when no row matches.
        /// </summary>
        public Task<DepEnteghalBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            return GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// Works like the parameterless GetAllAsync but filters on Status when one is given. It
        /// returns null, not an empty sequence, when nothing matches, so callers must check for
        /// null.
        /// </summary>
        public async Task<IEnumerable<DepEnteghalBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            using var jaegerTran = new JaegerMonitor("GetAllAsync");
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                IQueryable<Entities.Accounting.DepEnteghal> query = dbcontext.DepEnteghals;
                if (status != null)
                    query = query.Where(q => q.Status == status);
                // The Any() call is what decides the empty case. It sends its own query, and
                // ToListAsync below sends a second one.
                if (query == null || !query.Any())
                    return null;
                var ret = await MapFromDatabase.MapListAsync(ContextGuid, await query.ToListAsync(token).ConfigureAwait(false), tranName: tranName, token: token).ConfigureAwait(false);
                foreach (var q in ret)
                {
                    await depEnteghalDet.GetAllAsync(q, token, tranName).ConfigureAwait(false);
                }
                return ret;
            }
            catch (OperationCanceledException)//each body can be is cancelled
            {
                throw;
            }
            catch (Exception exp)//each body can be is cancelled
            {
                if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
            }

        }
        /// <summary>
        /// Every tryCount overload ignores tryCount and forwards to the matching overload without
        /// it.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(DepEnteghalBusiness item, short tryCount, CancellationToken token, string tranName) => SaveAsync(item, token, tranName);
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<DepEnteghalBusiness> items, short tryCount, CancellationToken token, string tranName) => SaveRangeAsync(items, token, tranName);
        public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName) => KeepRangeAsync(items, token, tranName);
        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName) => DeleteRangeAsync(items, token, tranName);
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName) => RemoveAsync(guid, token, tranName);
        public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Requires a named transaction. It finds the header by Guid and marks it for deletion,
        /// clears serial records for each of its detail rows, then marks those detail rows for
        /// deletion. No SaveChanges call is made here, so the deletes exist only in the context of
        /// the named transaction. Unlike SaveAsync, both cancellation and other errors are returned
        /// in ret instead of thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var jaegerTran = new JaegerMonitor("RemoveAsync");
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var dbcontext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var item= await dbcontext.DepEnteghals.FirstOrDefaultAsync(x => x.Guid == guid, token).ConfigureAwait(false);
                dbcontext.DepEnteghals.Remove(item);
                // detList is a query that has not run yet. The foreach runs it once and
                // RemoveRange runs it again, and each run sees the rows whose MasterGuid equals
                // guid at that moment.
                var detList = dbcontext.DepEnteghalDets.Where(x => x.MasterGuid == guid);
                foreach (var detItem in detList)
                {
                    if (detList != null)
                    {
                        // Serial records for each detail row are removed while the row itself is
                        // still present; every result is merged into ret.
                        ret.AddReturnedValue(await _serialRepo.RemoveRangAsync(detItem.Guid, Document.CheckSerialFactor,token, tranName).ConfigureAwait(false));
                    }
                }

                dbcontext.DepEnteghalDets.RemoveRange(detList);
            }
            catch (ThreadAbortException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                ret.AddReturnedValue(exp);
            }
            return ret;
        }

        /// <summary>
        /// Looks up the header by Guid and returns null when it is absent. Otherwise it maps the
        /// row and passes the mapped object to the detail repository's GetAllAsync before returning
        /// it.
        /// </summary>
        public async Task<DepEnteghalBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            using var jaegerTran = new JaegerMonitor("GetAsync");
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var qItem = await dbcontext.DepEnteghals
                    .FirstOrDefaultAsync(x => x.Guid == guid, token).ConfigureAwait(false);
                if (qItem == null)
                    return null;
                var ret = await MapFromDatabase.MapAsync(ContextGuid, qItem, tranName: tranName, token: token).ConfigureAwait(false);
                await depEnteghalDet.GetAllAsync(ret, token, tranName).ConfigureAwait(false);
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
            catch (Exception exp)//each body can be is cancelled
            {
                if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Same lookup as the Guid overload, but matches on No. No ordering is applied, so if
        /// several rows share a No, the one returned is whichever row the database yields first.
        /// </summary>
        public async Task<DepEnteghalBusiness> GetAsync(int no, CancellationToken token, string tranName)
        {
            using var jaegerTran = new JaegerMonitor("GetAsync");
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var qItem = await dbcontext.DepEnteghals
                    .FirstOrDefaultAsync(x => x.No == no, token).ConfigureAwait(false);
                if (qItem == null)
                    return null;
                var ret = await MapFromDatabase.MapAsync(ContextGuid, qItem, tranName: tranName, token: token).ConfigureAwait(false);
                await depEnteghalDet.GetAllAsync(ret, token, tranName).ConfigureAwait(false);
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
            catch (Exception exp)//each body can be is cancelled
            {
                if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Computes the next number as the highest stored No plus one. It only reads; nothing is
        /// reserved or written.
        /// </summary>
        public async Task<int> SelectLastIdGAsync(CancellationToken token, string tranName)
        {
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using var jaegerTran = new JaegerMonitor("SelectLastIdGAsync");

            try
            {
                var lastFactor = await dbContext.DepEnteghals.OrderByDescending(x => x.No).Take(1).SingleOrDefaultAsync(token).ConfigureAwait(false);

                // With stored Nos 3, 7 and 5 the top row has No 7, so this returns 8. With an
                // empty table lastFactor is null and the result is 0 + 1 = 1.
                return (lastFactor?.No ?? 0) + 1;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)//each body can be is cancelled
            {
                if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync().ConfigureAwait(false);
            }
        }

        #region ReportRegion
        /// <summary>
        /// Counts the DepEnteghalDet rows whose MasterGuid equals masterGuid. The ?? 0 applies only
        /// if the DepEnteghalDets set itself is null; no matching rows already gives a count of
        /// zero.
        /// </summary>
        public async Task<int> CountQtByMasterGuidAsync(Guid masterGuid, CancellationToken token, string tranName)
        {
            using var jaegerTran = new JaegerMonitor("CountQtByMasterGuidAsync");
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                return dbContext.DepEnteghalDets?.Count(p => p.MasterGuid == masterGuid) ?? 0;
            }
            catch (OperationCanceledException)//each body can be is cancelled
            {
                throw;
            }
            catch (Exception exp)//each body can be is cancelled
            {
                if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync().ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Builds one report row per header. The query starts from headers with their details
        /// included, adds a Status filter and DateM bounds for each filter value that is set,
        /// checks the token, and then projects each header with totals taken from its detail rows.
        /// A filter whose values are all null returns every header.
        /// </summary>
        public async Task<IEnumerable<DepEnteghalReportBusiness>> GetAllAsync(DepEnteghalFilter filter, CancellationToken token, string tranName)
        {
            using var jaegerTran = new JaegerMonitor("GetAllAsync");

            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                IQueryable<Entities.Accounting.DepEnteghal> set = dbContext.Set<Entities.Accounting.DepEnteghal>()
                                                                        .Include(p => p.DepEnteghalDets);
                if (filter.Status != null)
                    set = set.Where(p => p.Status == filter.Status.Value);

                // DateFrom and DateTo are both inclusive bounds, so a row dated exactly on either
                // bound is kept.
                if (filter.DateFrom != null)
                    set = set?.Where(q => ((DateTime?)q.DateM) >= filter.DateFrom.Value);

                if (filter.DateTo != null)
                    set = set?.Where(q => ((DateTime?)q.DateM) <= filter.DateTo.Value);
                // Cancellation is checked here before the query is sent; ToListAsync also receives
                // the token.
                token.ThrowIfCancellationRequested();

                // The cache for this context supplies DigitForRound, the number of decimal places
                // used to round SumPrice.
                var cache = EntityCache.ClsCache.GetCache(ContextGuid);
                // SumPrice is the sum of Price times Quantity over the header's details, then
                // rounded. For example, details of 2 × 12.345 and 3 × 1.5 give 24.69 + 4.5 =
                // 29.19, which becomes 29.2 when DigitForRound is 1. SumQuantity is the plain sum
                // of Quantity, cast to double.
                var query = await set.Select(q => new DepEnteghalReportBusiness
                {
                    Date = q.DateM,
                    Description = q.Description,
                    DriverName = q.RanandehName,
                    Guid = q.Guid,
                    Number = q.No,
                    ReceiverName = q.GirandeName,
                    SanadNo = q.SanadNo,
                    SumPrice = Math.Round(q.DepEnteghalDets.Sum(p => p.Price * p.Quantity), cache.MultiLanguageConfig.DigitForRound),
                    SumQuantity = (double)q.DepEnteghalDets.Sum(p => p.Quantity),

                }).ToListAsync(token).ConfigureAwait(false);
                return query;
            }
            catch (OperationCanceledException)//each body can be is cancelled
            {
                throw;
            }
            catch (Exception exp)//each body can be is cancelled
            {
                if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync().ConfigureAwait(false);
            }
        }


        #endregion ReportRegion

        /// <summary>
        /// Alias for GetAsync by Guid.
        /// </summary>
        public Task<DepEnteghalBusiness> GetFromDbAsync(Guid guid, CancellationToken token, string tranName)
        {
            return GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// Only the first call does any work: it disposes the holder and clears the field. Errors
        /// during disposal are logged and swallowed, and since _isDisposed is already set, no
        /// second attempt is made.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                // Clearing the field makes any later member call fail with a null reference rather
                // than use a disposed holder.
                dbContext?.Dispose();
                dbContext = null;

            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
            }
        }

        public DepEnteghalBusiness Get(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public void ResetCache()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Requires a named transaction. It loads the header by key with FindAsync, which returns
        /// an instance the context already tracks if there is one, then sets SanadNo and passes the
        /// entity to AddOrUpdateAsync. Errors and cancellation are returned in ret rather than
        /// thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid, int sanadNo, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var jaegerTran = new JaegerMonitor("SetSanadNoAsync");
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var dbcontext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var dbItem = await dbcontext.DepEnteghals.FindAsync(guid).ConfigureAwait(false);
                dbItem.SanadNo = sanadNo;
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(dbItem, guid).ConfigureAwait(false));

            }
            catch (ThreadAbortException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp);
                ret.AddReturnedValue(exp);
            }
            return ret;
        }

        /// <summary>
        /// Maps in both directions between DepEnteghalBusiness and the DepEnteghal entity. Each
        /// mapper property of the outer class gets its own instance.
        /// </summary>
        private class mapper : IItemAsyncMapper<DepEnteghalBusiness, Entities.Accounting.DepEnteghal>,
                      IItemAsyncMapper<Entities.Accounting.DepEnteghal, DepEnteghalBusiness>
        {
            /// <summary>
            /// Business to entity. A null source yields null. Otherwise the fields are copied onto
            /// destination, or onto a new entity when none is given, so passing an existing entity
            /// updates it in place. The four account Guids are read through the source's async
            /// getter methods, not through its properties.
            /// </summary>
            public async Task<Entities.Accounting.DepEnteghal> MapAsync(string contextGuid, DepEnteghalBusiness source, Entities.Accounting.DepEnteghal destination = null, string tranName = "", CancellationToken token = default)
            {
                using var jaegerTran = new JaegerMonitor("MapAsync");
                try
                {
                    if (source == null)
                    {
                        destination = default;
                        return destination;
                    }

                    if (destination == null) destination = new Entities.Accounting.DepEnteghal();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.UserGuid = source.UserGuid;
                    destination.No = source.No;
                    destination.Description = source.Description;
                    destination.DateM = source.DateM;
                    destination.ModifiedM = source.ModifiedM;
                    destination.MashinNo = source.MashinNo;
                    destination.GirandeName = source.GirandeName;
                    destination.RanandehName = source.RanandehName;
                    destination.StatusId = source.StatusId;
                    destination.DebitMoeinGuid = await source.GetDebitMoeinGuidAsync().ConfigureAwait(false);
                    destination.DebitTafsilGuid = await source.GetDebitTafsilGuidAsync().ConfigureAwait(false);
                    destination.CreditMoeinGuid = await source.GetCreditMoeinGuidAsync().ConfigureAwait(false);
                    destination.CreditTafsilGuid = await source.GetCreditTafsilGuidAsync().ConfigureAwait(false);
                    destination.SanadNo = source.SanadNo;
                    return destination;
                }
                catch (OperationCanceledException)//each body can be is cancelled
                {
                    throw;
                }
                catch (Exception exp)//each body can be is cancelled
                {
                    if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(exp);
                    throw;
                }
            }

            /// <summary>
            /// Entity to business. A null source yields null, and a missing destination is created
            /// by DepEnteghalBusiness.GetFactoryAsync for EnSystem.Acc. ContextGuid is set from the
            /// argument, the fields are copied directly, and ChangeStatus is reset to
            /// EntityChangeSt.None, so a reused destination does not keep an earlier change state.
            /// </summary>
            public async Task<DepEnteghalBusiness> MapAsync(string contextGuid, Entities.Accounting.DepEnteghal source, DepEnteghalBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var jaegerTran = new JaegerMonitor("MapAsync");

                try
                {
                    if (source == null)
                    {
                        destination = default;
                        return destination;
                    }

                    if (destination == null) destination =
                    await DepEnteghalBusiness.GetFactoryAsync(contextGuid, EnSystem.Acc, token, tranName).ConfigureAwait(false);


                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.UserGuid = source.UserGuid;
                    destination.No = source.No;
                    destination.Description = source.Description;
                    destination.DateM = source.DateM;
                    destination.ModifiedM = source.ModifiedM;
                    destination.MashinNo = source.MashinNo;
                    destination.GirandeName = source.GirandeName;
                    destination.RanandehName = source.RanandehName;
                    destination.StatusId = source.StatusId;
                    destination.DebitMoeinGuid = source.DebitMoeinGuid;
                    destination.DebitTafsilGuid = source.DebitTafsilGuid;
                    destination.CreditMoeinGuid = source.CreditMoeinGuid;
                    destination.CreditTafsilGuid = source.CreditTafsilGuid;
                    destination.SanadNo = source.SanadNo;
                    destination.ChangeStatus = EntityChangeSt.None;
                    return destination;
                }
                catch (OperationCanceledException)//each body can be is cancelled
                {
                    throw;
                }
                catch (Exception exp)//each body can be is cancelled
                {
                    if (exp.Message.Contains("Operation cancelled by user.") ||
                        exp.Message.Contains("Invalid operation. The connection is closed.")) throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(exp);
                    throw;
                }
            }

            /// <summary>
            /// Both list overloads delegate to the MapListAsync extension. They pass this mapper,
            /// so each item goes through the matching MapAsync above, together with tranName and
            /// the fixed argument 20; the token is not passed on.
            /// </summary>
            public async Task<List<Entities.Accounting.DepEnteghal>> MapListAsync(string contextGuid, IEnumerable<DepEnteghalBusiness> source, List<Entities.Accounting.DepEnteghal> destination = null, string tranName = "", CancellationToken token = default)
            {
                return await source.MapListAsync<DepEnteghalBusiness, Entities.Accounting.DepEnteghal>(contextGuid, this, destination, tranName, 20).ConfigureAwait(false);
            }

            public async Task<List<DepEnteghalBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Accounting.DepEnteghal> source, List<DepEnteghalBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return await source.MapListAsync<Entities.Accounting.DepEnteghal, DepEnteghalBusiness>(contextGuid, this, destination, tranName, 20).ConfigureAwait(false);
            }
        }
        

    }


}
