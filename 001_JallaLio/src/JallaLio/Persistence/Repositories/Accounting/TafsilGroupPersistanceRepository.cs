/*
 * Loads, searches, validates and saves TafsilGroup records through the accounting database
 * context, converting between database rows, business objects and WebTafsilGroup items with one
 * private mapper. Every database method takes a transaction name: when it is empty the method
 * disposes the context it obtained, and when it is set the context is left open for the rest of
 * that transaction. Both save methods refuse to run without a transaction name. Most methods share
 * one error pattern: cancellation passes through, two known connection-failure messages become
 * OperationCanceledException, and anything else is logged and rethrown.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using PacketParser;
using PacketParser.BusinessLayer;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Entities.SerializeData;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    /// <summary>
    /// Repository for TafsilGroup rows; the base class receives the context holder, and the rest of
    /// the persistence is built on the mapper nested below.
    /// </summary>
    internal class TafsilGroupPersistanceRepository : PersistenceSyncRepository<TafsilGroupBusiness, TafsilGroup>,
             ITafsilGroupRepository
    {
        /// <summary>
        /// Both mapping directions return the same mapper instance, which implements every
        /// conversion this repository needs.
        /// </summary>
        public override IItemAsyncMapper<TafsilGroup, TafsilGroupBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<TafsilGroupBusiness, TafsilGroup> MapToDatabase => Mapper;

        /// <summary>
        /// Set to null by Dispose, so both mapping properties return null after the repository is
        /// disposed.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        /// <summary>
        /// Both flags are true, matching the Status and Modified fields the mapper copies in each
        /// direction.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// Guards Dispose so its cleanup runs at most once.
        /// </summary>
        public bool IsDisposed { get; private set; }

        public TafsilGroupPersistanceRepository(ContextHolder db) : base(db)
        {
        }

        #region overrides
        /// <summary>
        /// Returns groups whose Name or Description contain every word of the search text,
        /// optionally filtered by status. A null search applies no text filter, and a null status
        /// returns all statuses.
        /// </summary>
        public async Task<List<TafsilGroupBusiness>> GetAllAsync(string search, CancellationToken token,
            bool? status,
            string tranName)
        {
            // The context comes from the holder for the given transaction, and it is disposed in
            // the finally block only when no transaction name was passed.
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (new JaegerMonitor("GetAllAsync"))
                try
                {
                    // The search text passes through FixString and SplitString before filtering; a
                    // null search leaves words null, so no text filter is added.
                    var words = search?.FixString().SplitString();
                    token.ThrowIfCancellationRequested();
                    var query = db.TafsilLevel.AsQueryable();
                    // Each word adds its own Where, so all words must match while each word may
                    // match either field: "cash bank" keeps a row whose Name holds "cash" and
                    // whose Description holds "bank". Empty words are skipped.
                    if (words != null)
                        foreach (var word in words)
                            if (!string.IsNullOrEmpty(word))
                                query = query.Where(p => EF.Functions.Like(p.Description, $"%{word}%")
                                                      || EF.Functions.Like(p.Name, $"%{word}%"));
                    if (status != null)
                        query = query.Where(p => p.Status == status.Value);
                    token.ThrowIfCancellationRequested();
                    // ToList runs the query synchronously before the rows are mapped into business
                    // objects carrying this repository's ContextGuid.
                    return await MapFromDatabase.MapListAsync(ContextGuid, query.ToList(), null, tranName, token)
                                                                                .ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Errors with either of these two messages are reported to callers as
                    // cancellation, not logged; all other errors are logged and then rethrown
                    // unchanged.
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                       ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    else
                        WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // A context tied to a named transaction belongs to that transaction, so it is
                    // only disposed here when tranName is empty.
                    if (string.IsNullOrEmpty(tranName))
                        await db.DisposeAsync().ConfigureAwait(false);
                }
        }

        #endregion
        #region methods

        /// <summary>
        /// Looks up one group by exact Name match and maps it, returning null when no row has that
        /// name.
        /// </summary>
        public async Task<TafsilGroupBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (new JaegerMonitor("GetAsync"))
                try
                {
                    // If several rows share the name, the one returned is whatever FirstOrDefault
                    // yields, since no ordering is applied.
                    var item = await db.Set<TafsilGroup>().FirstOrDefaultAsync(x => x.Name == name, token).ConfigureAwait(false);
                    return item == null ? null : await MapFromDatabase
                                                      .MapAsync(ContextGuid, item, null, tranName, token)
                                                      .ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    else
                        WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await db.DisposeAsync().ConfigureAwait(false);
                }
        }

        /// <summary>
        /// Finds groups other than the one with the given guid whose code range overlaps
        /// codeMin..codeMax. The result's value holds those groups, or stays null when there are
        /// none.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<TafsilGroupBusiness>>> IsDuplicateCodeAsync
                                                    (long codeMin, long codeMax, Guid guid,
                                                    CancellationToken token, string tranName)
        {
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (new JaegerMonitor("IsDuplicateCodeAsync"))
            {
                var ret = new ReturnedSaveFuncInfoWithValue<List<TafsilGroupBusiness>>();
                try
                {
                    // A range of 0..0 is treated as "no range" and returns an empty result without
                    // querying.
                    if (codeMin == 0 && codeMax == 0)
                        return ret;
                    // Every row is loaded and the overlap check runs in memory, not in the
                    // database.
                    var res = await (db.Set<TafsilGroup>()).ToListAsync(token).ConfigureAwait(false);
                    if (res?.Any() != true)
                        return ret;
                    foreach (var item in res)
                    {
                        // Against an existing range 100..199: 150..250 matches the first test,
                        // 50..120 matches the second, 50..300 matches the third because it
                        // encloses the whole range, and 200..300 matches none.
                        if ((codeMin >= item.CodeMin && codeMin <= item.CodeMax)
                            || (codeMax >= item.CodeMin && codeMax <= item.CodeMax)
                            || (codeMin <= item.CodeMin && codeMax >= item.CodeMax))
                        {
                            // The record being edited is skipped, so saving a group with its own
                            // unchanged range does not count as a duplicate.
                            if (item.Guid != guid)
                            {
                                // The list is created only on the first overlap, so callers can
                                // test value for null to mean "no duplicates".
                                ret.value ??= ret.value = new List<TafsilGroupBusiness>();
                                ret.value.Add(await MapFromDatabase.MapAsync(ContextGuid, item, null, tranName, token)
                                                                   .ConfigureAwait(false));
                            }
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                            ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    else
                        WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await db.DisposeAsync().ConfigureAwait(false);
                }
                // Reached only when the loop completes; every overlapping group found is in
                // ret.value.
                return ret;
            }
        }

        /// <summary>
        /// Suggests the first free code as one past the highest CodeMax: if the largest CodeMax is
        /// 199 the result is 200, and an empty table gives 1.
        /// </summary>
        public async Task<long> NextMinCodeAsync(CancellationToken token, string tranName)
        {
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (new JaegerMonitor("NextMinCodeAsync"))
                try
                {
                    var item = await db.TafsilLevel.OrderByDescending(x => x.CodeMax).Take(1)
                                                   .FirstOrDefaultAsync(token)
                                                   .ConfigureAwait(false);
                    return item == null ? 1 : item.CodeMax + 1;

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    else
                        WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await db.DisposeAsync().ConfigureAwait(false);
                }
        }

        /// <summary>
        /// Maps a business object to a row and adds or updates it by Guid inside the named
        /// transaction; the returned info carries the result of AddOrUpdateAsync.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(TafsilGroupBusiness item,
                                                                   CancellationToken token, string tranName)
        {
            using (new JaegerMonitor("SaveAsync"))
            {
                var ret = new ReturnedSaveFuncInfo();
                // Saving requires a transaction, and this check runs before the try block, so a
                // missing name throws without being logged.
                if (string.IsNullOrEmpty(tranName))
                    throw new ArgumentNullException("tranName");
                try
                {
                    // The context is not disposed here; it stays with the transaction named by
                    // tranName.
                    var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext;
                    TafsilGroup model = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token)
                                                           .ConfigureAwait(false);
                    // AddOrUpdateAsync is keyed by the business object's Guid, which the mapper
                    // also copies onto the row.
                    ret.AddReturnedValue(await db.AddOrUpdateAsync(model, item.Guid).ConfigureAwait(false));
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // The error is logged and recorded in ret, but then rethrown, so callers
                    // receive the exception rather than ret.
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                    throw;
                }
                return ret;
            }
        }
        /// <summary>
        /// Runs once thanks to IsDisposed; any error from base.Dispose is logged and swallowed so
        /// disposal never throws.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                // Dropping the mapper makes MapFromDatabase and MapToDatabase null from here on.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Saves a batch of WebTafsilGroup items in the named transaction, adding or updating each
        /// row by its Guid and collecting every per-row result in ret.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<WebTafsilGroup> items,
                                                               CancellationToken token, string tranName)
        {
            using (new JaegerMonitor("SaveRangeAsync"))
            {
                var ret = new ReturnedSaveFuncInfo();
                if (string.IsNullOrEmpty(tranName))
                    throw new ArgumentNullException("tranName");
                try
                {
                    var db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext;
                    // The web overload of the mapper is called directly, because the mapping
                    // properties expose only the business conversions.
                    var models = await Mapper.MapListAsync(ContextGuid, items, null, tranName, token)
                                             .ConfigureAwait(false);
                    // A null or empty batch returns an empty result with nothing written.
                    if (models?.Any() != true)
                        return ret;
                    foreach (var model in models)
                        ret.AddReturnedValue(await db.AddOrUpdateAsync(model, token, model.Guid).ConfigureAwait(false));
                }
                catch (Exception ex)
                {
                    // Unlike SaveAsync, every error here, cancellation included, is logged,
                    // recorded in ret and returned, so callers must inspect ret rather than expect
                    // an exception.
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
        #endregion
        #region mapper
        /// <summary>
        /// Stateless converter used in three directions: business to row, row to business, and web
        /// item to row. Lists are handled by forwarding to a shared extension that calls back into
        /// these single-item methods.
        /// </summary>
        private class mapper : IItemAsyncMapper<TafsilGroupBusiness, TafsilGroup>,
                           IItemAsyncMapper<TafsilGroup, TafsilGroupBusiness>,
                           IItemAsyncMapper<WebTafsilGroup, TafsilGroup>
        {
            /// <summary>
            /// Converts a business object into a database row, filling the given destination or a
            /// new row; a null source yields null.
            /// </summary>
            public async Task<TafsilGroup> MapAsync(string contextGuid, TafsilGroupBusiness source,
                                           TafsilGroup destination = null,
                                           string tranName = "",
                                           CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                        destination = new TafsilGroup();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Tbl = source.Tbl;
                    destination.Description = source.Description;
                    destination.CodeMin = source.CodeMin;
                    destination.CodeMax = source.CodeMax;
                    destination.Status = source.Status;
                    // This is the only awaited step in this mapping: the value comes from the
                    // business object's GetMoeinGuidAsync instead of a plain property read.
                    destination.MoeinGuid = await source.GetMoeinGuidAsync(token, tranName).ConfigureAwait(false);
                    destination.MoeinSellGuid = source.MoeinSellGuid;
                    destination.MoeinBuyGuid = source.MoeinBuyGuid;
                    destination.MoeinBackSellGuid = source.MoeinBackSellGuid;
                    destination.MoeinBackBuyGuid = source.MoeinBackBuyGuid;
                    destination.MoeinReceptionGuid = source.MoeinReceptionGuid;
                    destination.MoeinPardakhtGuid = source.MoeinPardakhtGuid;
                    destination.MoeinAmaniMaNazdDigaranGuid = source.MoeinAmaniMaNazdDigaranGuid;
                    destination.MoeinAmaniDigaranNazdMaGuid = source.MoeinAmaniDigaranNazdMaGuid;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    // The default guid object is stored as a JSON string column, and the reverse
                    // mapping parses it back with FromJson.
                    destination.BazaryabDefaultGuidData = source.BazaryabDefaultGuid.ToStringJson();
                    destination.Type = source.Type;
                    // A business object without MetaData is given a Level2 level here, and the
                    // source object itself is changed, so the caller sees the default afterwards.
                    if (source.MetaData == null)
                        source.MetaData = new PacketParser.Entities.MetaData.TafsilGroupMetaData()
                        { Level = EnTafsilLevel.Level2 };
                    // MetaData is never null at this point because of the default above, so the
                    // column always receives a JSON value.
                    destination.MetaData = source.MetaData.ToStringJson();
                    return destination;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                      ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    else
                        WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            /// <summary>
            /// Converts a database row into a business object bound to contextGuid, filling the
            /// given destination or a new one; a null source yields null.
            /// </summary>
            public Task<TafsilGroupBusiness> MapAsync(string contextGuid, TafsilGroup source,
                                          TafsilGroupBusiness destination = null,
                                          string tranName = "",
                                          CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new TafsilGroupBusiness(contextGuid);
                    // ContextGuid is set even on a supplied destination, so a reused object is
                    // rebound to the current context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Tbl = source.Tbl;
                    destination.Description = source.Description;
                    destination.CodeMin = source.CodeMin;
                    destination.CodeMax = source.CodeMax;
                    destination.Status = source.Status;
                    // The guid goes through SetMoeinGuid, matching the GetMoeinGuidAsync read in
                    // the opposite direction.
                    destination.SetMoeinGuid(source.MoeinGuid);
                    destination.MoeinSellGuid = source.MoeinSellGuid;
                    destination.MoeinBuyGuid = source.MoeinBuyGuid;
                    destination.MoeinBackSellGuid = source.MoeinBackSellGuid;
                    destination.MoeinBackBuyGuid = source.MoeinBackBuyGuid;
                    destination.MoeinReceptionGuid = source.MoeinReceptionGuid;
                    destination.MoeinPardakhtGuid = source.MoeinPardakhtGuid;
                    destination.MoeinAmaniMaNazdDigaranGuid = source.MoeinAmaniMaNazdDigaranGuid;
                    destination.MoeinAmaniDigaranNazdMaGuid = source.MoeinAmaniDigaranNazdMaGuid;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    // A freshly mapped object is marked NotChanged, so it starts with no pending
                    // changes.
                    destination.ChangeStatus = EntityChangeSt.NotChanged;
                    destination.BazaryabDefaultGuid =
                               source.BazaryabDefaultGuidData.FromJson<DefualtBazaryabGuidInTafsilGroup>();
                    destination.Type = source.Type;
                    // An empty MetaData column leaves the destination's MetaData untouched instead
                    // of parsing an empty string.
                    if (!string.IsNullOrEmpty(source.MetaData))
                        destination.MetaData = source.MetaData.FromJson<PacketParser.Entities.MetaData.TafsilGroupMetaData>();
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                   ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    else
                        WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            /// <summary>
            /// Both list overloads forward to the MapListAsync extension with this mapper, passing
            /// contextGuid, destination and tranName along.
            /// </summary>
            public Task<List<TafsilGroup>> MapListAsync(string contextGuid, IEnumerable<TafsilGroupBusiness> source, List<TafsilGroup> destination = null, string tranName = "", CancellationToken token = default)
                                         => source.MapListAsync(contextGuid, this, destination, tranName);

            public Task<List<TafsilGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<TafsilGroup> source, List<TafsilGroupBusiness> destination = null, string tranName = "", CancellationToken token = default)
                                         => source.MapListAsync(contextGuid, this, destination, tranName);

            /// <summary>
            /// Converts a WebTafsilGroup into a database row with the same field copies as the
            /// business mapping, except that the guid is read directly and MetaData is not set.
            /// </summary>
            public Task<TafsilGroup> MapAsync(string contextGuid, WebTafsilGroup source,
                                           TafsilGroup destination = null,
                                           string tranName = "",
                                           CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new TafsilGroup();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Tbl = source.Tbl;
                    destination.Description = source.Description;
                    destination.CodeMin = source.CodeMin;
                    destination.CodeMax = source.CodeMax;
                    destination.Status = source.Status;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.MoeinSellGuid = source.MoeinSellGuid;
                    destination.MoeinBuyGuid = source.MoeinBuyGuid;
                    destination.MoeinBackSellGuid = source.MoeinBackSellGuid;
                    destination.MoeinBackBuyGuid = source.MoeinBackBuyGuid;
                    destination.MoeinReceptionGuid = source.MoeinReceptionGuid;
                    destination.MoeinPardakhtGuid = source.MoeinPardakhtGuid;
                    destination.MoeinAmaniMaNazdDigaranGuid = source.MoeinAmaniMaNazdDigaranGuid;
                    destination.MoeinAmaniDigaranNazdMaGuid = source.MoeinAmaniDigaranNazdMaGuid;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.BazaryabDefaultGuidData = source.BazaryabDefaultGuid.ToStringJson();
                    // MetaData is never assigned here, so a new row keeps its default and a
                    // supplied destination keeps its existing value.
                    destination.Type = source.Type;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    else
                        WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            /// <summary>
            /// Batch form used by SaveRangeAsync; each item goes through the single-item web
            /// mapping above.
            /// </summary>
            public Task<List<TafsilGroup>> MapListAsync(string contextGuid, IEnumerable<WebTafsilGroup> source, List<TafsilGroup> destination = null, string tranName = "", CancellationToken token = default)
                                         => source.MapListAsync(contextGuid, this, destination, tranName);
        }
        #endregion
    }
}
