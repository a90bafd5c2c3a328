/*
 * Stores and reads last-price rows through an Entity Framework context that ContextHolder
 * supplies, and converts between database entities and business objects with the nested mapper.
 * Every read asks the holder for a context by transaction name and disposes it in finally only
 * when the name is empty; with a name, the context stays open for whoever owns that transaction.
 * Writes refuse an empty transaction name, upsert each row by its tafsil and product GUIDs, and
 * gather the results in a ReturnedSaveFuncInfo. GetAllNotSentAsync and SetSaveResult form a
 * delivery loop: the first lists the keys of rows still awaiting delivery, and the second records
 * the server's answer on a row so a successful one drops out of that list. Two provider error
 * messages are turned into OperationCanceledException; other errors are logged through WebErrorLog
 * and then rethrown or returned, depending on the method.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.CompositeKeys;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Mapping;
using JallaLio.Entities;
using JallaLio.Model;
using Document = PacketParser.Entities.Document;

namespace JallaLio.Persistence.Repositories.Accounting
{
    /// <summary>
    /// Implements the last-price repository contracts over the accounting database, and exposes one
    /// private mapper instance for both mapping directions.
    /// </summary>
    internal class LastPricePersistenceRepository : ILastPriceRepository,
        IHasContext, EntityCache.Core.INoGuidRepository<EntityCache.Business.LastPriceBusiness>, IDisposable
    {
        /// <summary>
        /// Holder passed in by the constructor; every method fetches its context from it, and
        /// Dispose disposes it, which ends its use for anyone else holding the same instance.
        /// </summary>
        private readonly ContextHolder _DbContext;
        /// <summary>
        /// One instance serves both MapFromDatabase and MapToDatabase; Dispose sets it to null, so
        /// both mapping properties return null afterwards.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public bool IsDisposed { get; private set; }
        public IItemAsyncMapper<Entities.LastPrice, EntityCache.Business.LastPriceBusiness> MapFromDatabase => Mapper;
        public IItemAsyncMapper<EntityCache.Business.LastPriceBusiness, Entities.LastPrice> MapToDatabase => Mapper;
        public bool HasStatus => false;
        public bool HasModified => true;

        /// <summary>
        /// Falls back to an empty string when no web context is present; this value goes to every
        /// mapping call and is stamped onto each business object produced.
        /// </summary>
        public string ContextGuid => Context?.Guid ?? "";

        public WebContextHolder Context => _DbContext?.Context;

        public LastPricePersistenceRepository(ContextHolder db)
        {
            _DbContext = db;
        }

        public async Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
        {
            // The context is fetched before the try, so a failure here is neither logged nor
            // converted, and the finally block never runs for it.
            var context = await _DbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                return context.Set<Entities.LastPrice>().Count();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Matching on message text treats a user cancellation or a closed connection like
                // token cancellation, so callers can handle both through one exception type; these
                // cases skip the error log.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // A named transaction shares its context across calls, so only a context opened
                // for this single call (empty tranName) is disposed here.
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        public virtual Task<IEnumerable<EntityCache.Business.LastPriceBusiness>> GetAllAsync(
            CancellationToken token,
            string tranName)
        {
            // Forwards to the status overload with status true.
            return GetAllAsync(true, token, tranName);
        }

        public async Task<IEnumerable<EntityCache.Business.LastPriceBusiness>> GetAllAsync(bool? status,
            CancellationToken token,
            string tranName)
        {
            var context = await _DbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // Loads the whole LastPrice table into memory before mapping.
                var dbList = context.Set<Entities.LastPrice>()?.ToList();
                // The null destination makes the mapper create a fresh business object for each
                // row, tagged with the current ContextGuid.
                return await MapFromDatabase.MapListAsync(ContextGuid,dbList, null, tranName, token).ConfigureAwait(false);
            }
            catch (ThreadAbortException)
            {
                throw;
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
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        public async Task<EntityCache.Business.LastPriceBusiness> GetAsync(LastPriceCompositeKey key, CancellationToken token, string tranName)
        {
            // The monitor covers the whole method and is disposed when it returns, through the
            // using declaration.
            using var monitor = new JaegerMonitor(timeout: 60000);
            var _context =  await _DbContext.GetContextAsync(tranName).ConfigureAwait(false);
            // The cast gives access to the typed LastPrice set; it runs before the try, so an
            // InvalidCastException is neither logged nor converted.
            var context = (Acc_ModelContext)_context;
            try
            {
                // Matches on both halves of the composite key, with ProductGuid compared against
                // PrdGuid; no match yields null, and SingleOrDefault throws if more than one row
                // matches.
                var dbEntity = await context.LastPrice.SingleOrDefaultAsync(
                    p => p.TafsilGuid == key.TafsilGuid && (p.PrdGuid == key.ProductGuid), token).ConfigureAwait(false);
                // A null entity maps to a null business object, so a missing key reaches the
                // caller as null rather than as an exception.
                return await MapFromDatabase.MapAsync(ContextGuid,dbEntity, null, tranName, token).ConfigureAwait(false);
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
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        public Task<ReturnedSaveFuncInfo> SaveAllAsync(List<EntityCache.Business.LastPriceBusiness> lst,
            bool flush, CancellationToken token, string tranName)
        {
            // Delegates to SaveAll, which does the mapping and upserting.
            return SaveAll(lst, token, tranName);
        }

        private async Task<ReturnedSaveFuncInfo> SaveAll(List<EntityCache.Business.LastPriceBusiness> lst, CancellationToken token, string tranName)
        {
            // Writes run only inside a named transaction, so the context is never disposed here,
            // and no save call is made in this method.
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException("tranName");

            using var monitor = new JaegerMonitor(timeout: 60000);
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var _context = await _DbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var context = (Acc_ModelContext)_context;
                // Each item is mapped to a new entity and upserted by the business item's
                // TafsilGuid and PrdGuid; an exception stops the loop, and results already added
                // stay in ret.
                foreach (var item in lst)
                    ret.AddReturnedValue(await context.AddOrUpdateAsync(await MapToDatabase.MapAsync(ContextGuid,item, null, tranName, token).ConfigureAwait(false),item.TafsilGuid,item.PrdGuid).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Apart from the two cancellation messages, errors are logged and recorded in ret
                // rather than thrown, so callers must inspect the returned info to detect failure.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                ret.AddReturnedValue(ex);
                WebErrorLog.Instance.StartLog(ex);
            }

            return ret;
        }

        public void Dispose()
        {
            try
            {
                // The flag makes a repeated Dispose call a no-op.
                if (IsDisposed) return;
                IsDisposed = true;
                Mapper = null;
                // Any exception from disposing the holder is logged and swallowed, so Dispose
                // never throws.
                _DbContext.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(EntityCache.Business.LastPriceBusiness item, CancellationToken token, string tranName)
        {
            // Like SaveAll, it requires a transaction name and leaves the context open for the
            // transaction owner.
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException("tranName");

            using var monitor = new JaegerMonitor(timeout: 60000);
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var _context =
                    await _DbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var context = (Acc_ModelContext)_context;
                var newItem = await MapToDatabase.MapAsync(ContextGuid,item, null, tranName, token).ConfigureAwait(false);
                // The upsert key comes from the mapped entity, whose GUIDs were copied from the
                // item.
                ret.AddReturnedValue(await context.AddOrUpdateAsync(newItem, newItem.TafsilGuid,newItem.PrdGuid).ConfigureAwait(false));

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Unlike SaveAll, every non-cancellation error is logged and rethrown, so a
                // returned ret only ever holds the successful upsert result.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return ret;
        }

        /// <summary>
        /// These tryCount overloads forward to the plain overloads and do no retrying of their own.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAllAsync(List<EntityCache.Business.LastPriceBusiness> lst, bool flush, short tryCount, CancellationToken token, string tranName) => SaveAllAsync(lst, flush, token, tranName);
        public Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse<LastPriceCompositeKey> item, CancellationToken token, short tryCount, string tranName) => SetSaveResult(item, token, tranName);
        public Task<ReturnedSaveFuncInfo> SaveAsync(EntityCache.Business.LastPriceBusiness item, short tryCount, CancellationToken token, string tranName) => SaveAsync(item, token, tranName);
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<EntityCache.Business.LastPriceBusiness> items, short tryCount, CancellationToken token, string tranName) => SaveRangeAsync(items, token, tranName);
        /// <summary>
        /// Saves items one at a time through SaveAsync, so each item gets its own mapping, upsert
        /// and nested monitor.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<EntityCache.Business.LastPriceBusiness> items, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException("tranName");
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor(timeout: 60000);
            try
            {
                // SaveAsync rethrows on failure, so the first failing item ends the loop; later
                // items are not attempted.
                foreach (var item in items)
                    ret.AddReturnedValue(await SaveAsync(item, token, tranName).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                // This catch also covers OperationCanceledException, so here cancellation is
                // logged and returned inside ret instead of being thrown.
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse<LastPriceCompositeKey> item,
            CancellationToken token,
            string tranName)
        {
            // Applying a save result changes a tracked entity, so it needs the transaction's
            // context; this method never disposes it.
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException("tranName");

            var context = await _DbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using var monitor = new JaegerMonitor(timeout: 60000);
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Checks the token before the query; in this method a cancellation lands in ret
                // rather than propagating.
                token.ThrowIfCancellationRequested();
                // FirstOrDefault takes the first row that matches the tafsil and product key, so
                // duplicate rows beyond the first are left unchanged.
                var dbItem = await context.Set<Entities.LastPrice>().Where(x => x.TafsilGuid == item.Key.TafsilGuid && x.PrdGuid == item.Key.ProductGuid)
                    .FirstOrDefaultAsync(token).ConfigureAwait(false);

                // A key with no row returns an empty result and no error.
                if (dbItem == null) return ret;
                dbItem.HostRefrenced = item.HostRefrenced;
                // A successful response marks the row Sent, which removes it from
                // GetAllNotSentAsync; any other response marks it ErrorInMapping, which that query
                // still picks up.
                dbItem.ServerStatus = item.SaveResultStatus ? ServerStatusForClient.Sent: ServerStatusForClient.ErrorInMapping;
                dbItem.DeliveryMessage = item.Message;
                dbItem.DeliveryShortMessage = item.Shortmessage;
                // Only marks the entity as modified on the transaction's context; no save is
                // issued here.
                context.Update(dbItem);
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        public virtual async Task<List<LastPriceCompositeKey>> GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor(timeout: 60000);
            var context = await _DbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // Leaves out the four settled statuses Invalidated, SignConfilict, BadData and
                // Sent; rows in every other status, ErrorInMapping included, count as pending.
                var dbItems = await context.Set<Entities.LastPrice>().Where(x => x.ServerStatus != ServerStatusForClient.Invalidated
                                                                             && x.ServerStatus !=
                                                                             ServerStatusForClient
                                                                                 .SignConfilict
                                                                             && x.ServerStatus !=
                                                                             ServerStatusForClient
                                                                                 .BadData
                                                                             && x.ServerStatus !=
                                                                             ServerStatusForClient.Sent)
                    .ToListAsync(token).ConfigureAwait(false);
                // Returns null, not an empty list, when no rows are pending, so callers must check
                // for null; each key renames PrdGuid to ProductGuid.
                return dbItems?.Count > 0 ? dbItems.Select(q => new LastPriceCompositeKey { TafsilGuid = q.TafsilGuid, ProductGuid = q.PrdGuid }).ToList() : null;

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
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Returns the rows that match product, tafsil and document type together.
        /// </summary>
        public async Task<IEnumerable<EntityCache.Business.LastPriceBusiness>> GetAllAsync(Guid productGuid, Guid tafsilGuid,
            Document asType, CancellationToken token,
            string tranName)
        {
            var _context = await _DbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var context = (Acc_ModelContext)_context;
            try
            {
                var dbItems = context.LastPrice.Where(q => q.PrdGuid == productGuid &&
                                                           q.TafsilGuid == tafsilGuid && q.AsType == asType)
                    .ToList();
                // Returns null when nothing matches, just like GetAllNotSentAsync.
                return dbItems == null || !dbItems.Any()
                    ? null
                    : await MapFromDatabase.MapListAsync(ContextGuid,dbItems, null, tranName, token).ConfigureAwait(false);
            }
            catch (ThreadAbortException)
            {
                throw;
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
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Returns the rows whose AsGuid equals the given order GUID and whose AsType equals the
        /// given document type.
        /// </summary>
        public async Task<IEnumerable<EntityCache.Business.LastPriceBusiness>> GetAllAsync(Guid orderGuid, Document asType,
            CancellationToken token,
            string tranName)
        {
            var _context =
                await _DbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var context = (Acc_ModelContext)_context;
            try
            {
                var dbItems = context.LastPrice.Where(q => q.AsGuid == orderGuid &&
                                                           q.AsType == asType)
                    .ToList();
                // Returns null when nothing matches; otherwise the rows are mapped with the
                // current ContextGuid.
                return dbItems == null || !dbItems.Any()
                    ? null
                    : await MapFromDatabase.MapListAsync(ContextGuid,dbItems, null, tranName, token).ConfigureAwait(false);
            }
            catch (ThreadAbortException)
            {
                throw;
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
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Copies the same sixteen fields in each direction; the business side also receives the
        /// context GUID, and this is the only place where fields pass between entity and business
        /// object.
        /// </summary>
        private class mapper : IItemAsyncMapper<EntityCache.Business.LastPriceBusiness, Entities.LastPrice>,
            IItemAsyncMapper<Entities.LastPrice, EntityCache.Business.LastPriceBusiness>
        {

            /// <summary>
            /// Does its work synchronously and wraps the result in a completed task; a null source
            /// gives null, and a supplied destination is overwritten in place instead of replaced.
            /// </summary>
            public Task<Entities.LastPrice> MapAsync(string contextGuid, EntityCache.Business.LastPriceBusiness source, Entities.LastPrice destination = null,
                string tranName ="", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor(timeout: 60000);
                try
                {
                    // A null source gives a null result even when a destination was passed in.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // Without a destination, a new entity is created, so the upsert receives an
                    // object the context does not track yet.
                    if (destination == null)
                        destination = new Entities.LastPrice();

                    // Any field added to the entity or business type must be copied here and in
                    // the reverse MapAsync, or it is lost on the round trip.
                    destination.Date = source.Date;
                    destination.Modified = source.Modified;
                    destination.Price = source.Price;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.PrdGuid = source.PrdGuid;
                    destination.Invalidated = source.Invalidated;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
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
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// The reverse direction builds business objects from database rows, with the same null
            /// and destination rules as the method above.
            /// </summary>
            public Task<EntityCache.Business.LastPriceBusiness> MapAsync(string contextGuid, Entities.LastPrice source, EntityCache.Business.LastPriceBusiness destination = null,
                string tranName ="", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor(timeout: 60000);
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }


                    // The constructor already receives contextGuid, but the next line assigns it
                    // again, so a destination supplied by the caller also carries the current
                    // context GUID.
                    if (destination == null)
                        destination = new EntityCache.Business.LastPriceBusiness(contextGuid);
                    destination.ContextGuid=contextGuid;
                    destination.Date = source.Date;
                    destination.Modified = source.Modified;
                    destination.Price = source.Price;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.PrdGuid = source.PrdGuid;
                    destination.Invalidated = source.Invalidated;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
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
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<List<Entities.LastPrice>> MapListAsync(string contextGuid, IEnumerable<EntityCache.Business.LastPriceBusiness> source,
                List<Entities.LastPrice> destination = null, string tranName ="", CancellationToken token = default)
            {
                // Passes this instance to MapperUtilities as the mapper for each item, along with
                // the fixed argument 20.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<EntityCache.Business.LastPriceBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.LastPrice> source,
                List<EntityCache.Business.LastPriceBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // The same delegation for the database-to-business direction, used by the
                // GetAllAsync overloads.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
