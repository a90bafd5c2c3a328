/*
 * Stores and reads last-price records for a product and detail-account pair, and converts them
 * between the entity model and the business model. A nested two-way mapper converts each record.
 * The repository gets a context from the shared ContextHolder using a transaction name. Read
 * methods dispose that context themselves when no transaction name is given and otherwise leave it
 * open for the transaction. Save methods insist on a transaction name, match rows by the
 * TafsilGuid and PrdGuid pair, and report failures in a ReturnedSaveFuncInfo instead of throwing.
 * SetSaveResult and GetAllNotSentAsync record and query the delivery state that the server reports
 * back.
 */
using EntityCache.Core.Repository.Accounting;
using EntityCache.Business;
using Serilog;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Linq;
using System;
using PacketParser.Mapping;
using System.Threading.Tasks;
using System.Threading;
using PacketParser.Entities.Statics;
using JallaLio.Entities;
using PacketParser.Extentions;
using PacketParser.Entities.CompositeKeys;
using PacketParser.Entities;
using PacketParser.BusinessLayer.ReturnModel;
using PacketParser.BusinessLayer;

namespace JallaLio.Persistence.Repositories.Accounting
{
    /// <summary>
    /// Holds no database context of its own beyond the ContextHolder passed in, so every call's
    /// context lifetime depends on the tranName it receives.
    /// </summary>
    internal class LastPricePersistenceRepository : ILastPriceRepository
    {
        /// <summary>
        /// Source of every context this class uses, and the object disposed when the repository is
        /// disposed.
        /// </summary>
        private readonly ContextHolder _DbContext;


        /// <summary>
        /// Set to true on the first Dispose call so later calls return at once.
        /// </summary>
        public bool IsDisposed { get; private set; }

        #region mapper class

        /// <summary>
        /// One instance maps in both directions: business to entity for saves, and entity to
        /// business for reads. Both item methods return null for a null source and fill a given
        /// destination instead of allocating a new one.
        /// </summary>
        private class mapper :
            IItemAsyncMapper<LastPriceBusiness,
            JallaLio.Entities.LastPrice>, IItemAsyncMapper<JallaLio.Entities.LastPrice, LastPriceBusiness>
        {
            /// <summary>
            /// Runs synchronously and wraps the result in a completed task, so the token is not
            /// observed. Any copy error is logged and rethrown.
            /// </summary>
            public Task<JallaLio.Entities.LastPrice> MapAsync
                (string contextGuid, LastPriceBusiness source,
                JallaLio.Entities.LastPrice destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                using var m = new JaegerMonitor();

                try
                {
                    // A null business object maps to a null entity, which the save paths would
                    // then pass on to AddOrUpdateAsync.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }


                    // Reuses the caller's entity when one is supplied, so a tracked entity can be
                    // updated in place.
                    destination ??= new JallaLio.Entities.LastPrice();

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

                    // Guid and Status are copied with the rest, so the entity keeps the business
                    // object's identity.
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;


                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                    throw;
                }

                return Task.FromResult(destination);
            }


            /// <summary>
            /// Reverse direction, used by every read method to turn entities into business objects
            /// tied to the given context.
            /// </summary>
            public Task<LastPriceBusiness> MapAsync
                (string contextGuid, JallaLio.Entities.LastPrice source,
                LastPriceBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                using var m = new JaegerMonitor();

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A new business object is built with the context guid. ContextGuid is then
                    // set again so that a reused destination is also re-bound to the current
                    // context.
                    destination ??= new LastPriceBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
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
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                    throw;
                }


                return Task.FromResult(destination);
            }

            /// <summary>
            /// List versions delegate to MapperUtilities, which uses this instance for each
            /// element. Both pass only tranName through, not the token.
            /// </summary>
            public Task<List<JallaLio.Entities.LastPrice>> MapListAsync
                (string contextGuid, IEnumerable<LastPriceBusiness> source,
                List<JallaLio.Entities.LastPrice> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this,
                    destination, tranName: tranName);
            }


            public Task<List<LastPriceBusiness>> MapListAsync
                (string contextGuid, IEnumerable<JallaLio.Entities.LastPrice> source,
                List<LastPriceBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this,
                    destination, tranName: tranName);
            }
        }
        #endregion

        /// <summary>
        /// Both directions expose the same mapper instance, so after Dispose sets Mapper to null,
        /// both properties return null.
        /// </summary>
        public IItemAsyncMapper<JallaLio.Entities.LastPrice, LastPriceBusiness> MapFromDatabase => Mapper;
        public IItemAsyncMapper<LastPriceBusiness, JallaLio.Entities.LastPrice> MapToDatabase => Mapper;

        /// <summary>
        /// Constant flags for callers. This record type reports that it has no status column but
        /// does track modification.
        /// </summary>
        public bool HasStatus { get; } = false;

        public bool HasModified { get; } = true;

        /// <summary>
        /// Empty string when there is no holder or context, so mapped business objects never
        /// receive a null context guid.
        /// </summary>
        public string ContextGuid => Context?.Guid ?? "";


        public PacketParser.Entities.WebContextHolder Context => _DbContext?.Context;

        /// <summary>
        /// Has a private setter only so that Dispose can clear it.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public LastPricePersistenceRepository(ContextHolder db)
        {
            _DbContext = db;
        }


        /// <summary>
        /// Counts every LastPrice row with no filter. The context is disposed afterwards only when
        /// the call is not part of a named transaction.
        /// </summary>
        public async Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
        {
            var ctx = await _DbContext.GetContextAsync(tranName);

            try
            {
                var res = ctx.Set<JallaLio.Entities.LastPrice>().Count();
                return res;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
            finally
            {
                // An empty tranName means the context was opened just for this call. With a name,
                // the transaction owner is responsible for disposing it.
                if (string.IsNullOrEmpty(tranName))
                    await ctx.DisposeAsync();
            }
        }

        /// <summary>
        /// Forwards with status true to the overload below, which loads the whole table.
        /// </summary>
        public virtual Task<IEnumerable<LastPriceBusiness>> GetAllAsync(CancellationToken token, string tranName)
        {
            return GetAllAsync(true, token, tranName);
        }

        /// <summary>
        /// Loads the full table into memory and then maps each row. If there are no rows, the
        /// mapper gets an empty list.
        /// </summary>
        public async Task<IEnumerable<LastPriceBusiness>> GetAllAsync
            (bool? status, CancellationToken token, string tranName)
        {
            var ctx = await _DbContext.GetContextAsync(tranName);

            try
            {
                var q = ctx.Set<JallaLio.Entities.LastPrice>();

                var re = q?.ToList();

                return await MapFromDatabase.MapListAsync(ContextGuid, re, tranName: tranName, token: token);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await ctx.DisposeAsync();
            }
        }

        public async Task<LastPriceBusiness> GetAsync(LastPriceCompositeKey key,
            CancellationToken token, string tranName)
        {
            using var m = new JaegerMonitor();
            var c = (Acc_ModelContext)await _DbContext.GetContextAsync(tranName);

            try
            {


                // The lookup key is the product and detail-account pair. SingleOrDefaultAsync
                // returns null when nothing matches, which maps to a null result, and throws if
                // two rows share the pair.
                var res = await c.LastPrice.SingleOrDefaultAsync(p => p.PrdGuid == key.ProductGuid
                && p.TafsilGuid == key.TafsilGuid, token);

                return await MapFromDatabase.MapAsync(ContextGuid,
                   res,
                   tranName: tranName, token: token);

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;


            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await c.DisposeAsync();
            }
        }

        /// <summary>
        /// The flush flag is not passed on; the list goes straight to SaveAll.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAllAsync(List<LastPriceBusiness> lst, bool flush, short tryCount,
            CancellationToken token, string tranName)
        {
            return SaveAll(lst, tryCount, token, tranName);
        }

        /// <summary>
        /// Saves items one at a time in list order. Each mapped entity is upserted by its
        /// TafsilGuid and PrdGuid, and each outcome is recorded as Modified.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveAll(List<LastPriceBusiness> lst, short tryCount, CancellationToken token, string tranName)
        {
            // Thrown before the try block, so a missing transaction name reaches the caller as an
            // exception rather than as an entry in the returned result.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var m = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();


            try
            {
                // Only the transaction's context is used, and it is never disposed here, since its
                // owner commits or rolls back.
                var c = (Acc_ModelContext)await _DbContext.GetContextAsync(tranName);
                foreach (var item in lst)
                {
                    ret.AddReturnedValue(await c.AddOrUpdateAsync(
                                await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token),
                                item.TafsilGuid, item.PrdGuid), ReturnedState.Modified);
                }
            }
            catch (Exception exception)
            {
                // The first failure stops the loop. Results for items saved before it remain in
                // ret, followed by the exception.
                ret.AddReturnedValue(exception);
                Log.Error(exception, "");
            }

            return ret;

        }

        /// <summary>
        /// Swallows and logs any error from disposing the holder, so Dispose itself never throws.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                // The flag is set before the holder is disposed, so a failing dispose is not
                // retried on a later call.
                IsDisposed = true;
                Mapper = null;
                _DbContext.Dispose();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Upserts a single item under the given transaction. The key comes from the mapped entity,
        /// which carries the same TafsilGuid and PrdGuid as the item.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(LastPriceBusiness item, short TryCount,
            CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var m = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var c = (Acc_ModelContext)await _DbContext.GetContextAsync(tranName);

                // If item is null, the mapper returns null and reading s.TafsilGuid throws, and
                // that exception is caught below and added to ret.
                var s = await MapToDatabase.MapAsync(ContextGuid,
                    item, tranName: tranName, token: token);
                ret.AddReturnedValue(await c.AddOrUpdateAsync(
                            s, s.TafsilGuid, s.PrdGuid), ReturnedState.Modified);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }

            return ret;
        }

        /// <summary>
        /// Each SaveAsync call catches its own errors, so one failing item does not stop the rest.
        /// Every item's result is nested into ret.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<LastPriceBusiness> items, short tryCount,
            CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));


            var ret = new ReturnedSaveFuncInfo();


            using var m = new JaegerMonitor();

            try
            {
                foreach (var item in items)
                {
                    // For example, with three items where the second fails, ret collects three
                    // nested results, and only the second of them holds an exception.
                    ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName));

                }

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);

            }

            return ret;

        }


        /// <summary>
        /// Writes the server's response for one key back onto the stored row. The change is only
        /// marked with Update on the transaction's context, so it is persisted when that context
        /// saves.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResult
            (PacketParser.EventArgs.SaveResponse<PacketParser.Entities.CompositeKeys.LastPriceCompositeKey> item,
            CancellationToken token,
             short tryCount, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            var context = await _DbContext.GetContextAsync(tranName);

            using var m = new JaegerMonitor();


            var ret = new ReturnedSaveFuncInfo();

            try
            {

                // Checked before the query so a cancelled call does no database work and is
                // recorded below without being logged.
                token.ThrowIfCancellationRequested();
                // Selects the row by the response key's product and detail-account pair, and takes
                // the first one if several match.
                var dr = await context.Set<JallaLio.Entities.LastPrice>().Where(x => x.PrdGuid == item.Key.ProductGuid && x.TafsilGuid == item.Key.TafsilGuid)?.FirstOrDefaultAsync(token);

                // An unknown key returns an empty result with no error recorded.
                if (dr == null)
                    return ret;

                dr.HostRefrenced = item.HostRefrenced;
                // A successful response marks the row Saved. Any failure sets it to Unknown
                // instead of leaving the earlier status.
                dr.ServerStatus = item.SaveResultStatus ? ServerStatusForClient.Saved : ServerStatusForClient.Unknown;
                dr.DeliveryMessage = item.Message;
                dr.DeliveryShortMessage = item.Shortmessage;

                context.Update(dr);

            }
            catch (OperationCanceledException operationCanceledException)
            {
                // Cancellation is recorded in the result with an empty message rather than being
                // logged as an error.
                ret.AddReturnedValue(operationCanceledException, "");
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);

            }
            return ret;
        }

        /// <summary>
        /// Returns keys of rows whose status is not Created, Lost, None or Saved, so the rows still
        /// needing attention can be found.
        /// </summary>
        public virtual async Task<List<LastPriceCompositeKey>> GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            using var m = new JaegerMonitor();
            var ctx = await _DbContext.GetContextAsync(tranName);

            try
            {
                // The status filter is part of the query, so only the matching rows are loaded.
                var re = await ctx.Set<JallaLio.Entities.LastPrice>()?
                    .Where(x => x.ServerStatus != ServerStatusForClient.Created
                    && x.ServerStatus != ServerStatusForClient.Lost
                    && x.ServerStatus != ServerStatusForClient.None
                    && x.ServerStatus != ServerStatusForClient.Saved)
                   .ToListAsync(token);

                // An empty result gives null rather than an empty list. For example, zero matching
                // rows make Count 0, and 0 <= 0 returns null, while two rows give two keys.
                return re?.Count <= 0 ? null : re?.Select(q =>

                new LastPriceCompositeKey()
                {
                    TafsilGuid = q.TafsilGuid,
                    ProductGuid = q.PrdGuid
                }).ToList();




            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;

            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await ctx.DisposeAsync();
            }
        }
        /// <summary>
        /// Finds every record for a product, detail account and document type. It returns null, not
        /// an empty sequence, when none match.
        /// </summary>
        public async Task<IEnumerable<LastPriceBusiness>> GetAllAsync
        (System.Guid productGuid, System.Guid tafsilGuid, Document asType,
        CancellationToken token, string tranName)
        {
            var ctx = await _DbContext.GetContextAsync(tranName);

            try
            {
                var q = (Acc_ModelContext)ctx;

                var re = q.LastPrice.Where(q => q.PrdGuid == productGuid && q.TafsilGuid == tafsilGuid && q.AsType == asType)?.ToList();

                // Any() returns false only for an empty list. In that case the method returns null
                // and skips mapping.
                return re?.Any() == false ? null : await MapFromDatabase.MapListAsync(ContextGuid, re, tranName: tranName, token: token);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await ctx.DisposeAsync();
            }
        }

        /// <summary>
        /// Looks records up by the document guid in AsGuid and its document type instead of by
        /// product. It follows the same rule of null on empty and the same disposal rule.
        /// </summary>
        public async Task<IEnumerable<LastPriceBusiness>> GetAllAsync
        (System.Guid orderGuid, Document asType,
        CancellationToken token, string tranName)
        {
            var ctx = await _DbContext.GetContextAsync(tranName);

            try
            {
                var q = (Acc_ModelContext)ctx;

                // The lambda parameter q shadows the context variable q only inside the predicate,
                // which compares each row's AsGuid and AsType.
                var re = q.LastPrice.Where(q => q.AsGuid == orderGuid && q.AsType == asType)?.ToList();

                // Same result rule as the product overload: no matches give null, and otherwise
                // each row is mapped with the current context guid.
                return re?.Any() == false ? null : await MapFromDatabase.MapListAsync(ContextGuid, re, tranName: tranName, token: token);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await ctx.DisposeAsync();
            }
        }

    }
}
