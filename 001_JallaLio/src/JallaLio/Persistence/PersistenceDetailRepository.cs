/*
 * Stores and loads items of type T through an Entity Framework context by mapping them to and from
 * the database row type U, using two mappers that a subclass supplies. Every operation gets its
 * context from the shared ContextHolder by transaction name. DbCountAsync, GetAsync,
 * SetDeliveryAsync and GetAllNotSentAsync dispose that context themselves when the name is null or
 * empty, and most write methods refuse an empty name, leaving the pending changes for the caller
 * to save. Read methods log and rethrow failures, while write methods catch and log them and
 * return them inside a ReturnedSaveFuncInfo. The delivery status fields that SetSaveResultAsync
 * and SetDeliveryAsync write are the ones GetAllNotSentAsync filters on.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using EntityCache;
using EntityCache.Core;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Linq.Expressions;
using System.Threading;

namespace JallaLio.Persistence
{
    /// <summary>
    /// T is the item the rest of the program works with and U is the row kept in the database;
    /// every lookup matches the two by their Guid.
    /// </summary>
    public abstract class PersistenceDetailRepository<T, U> : EntityCache.Core.IDetailRepository<T>, IEditableDelivery
                                                        where T : class, IHasGuid, IDeliverableEntity, IHasContext, IHasChangeStatus
                                                        where U : class, IHasGuid, IDeliverableEntity, new()
    {
        /// <summary>
        /// Lets Dispose run its work once; later calls return at once.
        /// </summary>
        private bool _isDisposed = false;

        /// <summary>
        /// Counts U rows by their Status flag: with three rows whose Status is true, true and
        /// false, a null status gives 3, true gives 2 and false gives 1.
        /// </summary>
        public async Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
        {
            // Declared outside the try so the finally block can dispose it; it stays null if
            // GetContextAsync throws, which the null check in finally allows for.
            BaseModelContext dbcontext = null;
            try
            {
                dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                if (status == null)
                {
                    return dbcontext.Set<U>().Count();
                }
                if (status == true)
                {
                    return dbcontext.Set<U>().Count(q => q.Status);
                }
                return dbcontext.Set<U>().Count(q => !q.Status);

            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // Only these two exact message texts are turned into an
                // OperationCanceledException, so callers see a cancellation instead of a logged
                // error; any other failure is logged and rethrown unchanged.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Disposes the context only when this call owns it, that is when no transaction
                // name was given; a named transaction's context is left open for its other
                // operations.
                if (string.IsNullOrEmpty(tranName) && dbcontext != null)
                {
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }



        /// <summary>
        /// Supplied by the subclass; GetAsync passes ContextGuid, the transaction name and the
        /// token through to it.
        /// </summary>
        public abstract IItemAsyncMapper<U, T> MapFromDatabase { get; }
        public abstract IItemAsyncMapper<T, U> MapToDatabase { get; }

        /// <summary>
        /// Hands out contexts by transaction name; the constructor sets it and Dispose clears it.
        /// </summary>
        public ContextHolder dbContext;

        /// <summary>
        /// Reads through dbContext, so once Dispose has set that field to null, reading this
        /// property throws a NullReferenceException.
        /// </summary>
        public WebContextHolder Context
        {
            get
            {
                return dbContext.Context;
            }
        }

        /// <summary>
        /// Passed to every mapper call and used as the key for ClsCache in SetSaveResultAsync.
        /// </summary>
        public string ContextGuid
        {
            get
            {
                return dbContext.Context.Guid;
            }
        }

        /// <summary>
        /// Being internal, it can only be called by subclasses in the same assembly.
        /// </summary>
        internal PersistenceDetailRepository(ContextHolder dbcontext)
        {
            dbContext = dbcontext;
        }



        /// <summary>
        /// Requires a transaction name, fetches each Guid with its own query and marks each row it
        /// finds for removal, skipping unknown Guids; nothing is saved here, so the caller must
        /// save the transaction.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) { throw new ArgumentNullException(nameof(tranName)); }
            BaseModelContext db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (JaegerMonitor _ = new JaegerMonitor(nameof(DeleteRangeAsync)))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    // The context has already been fetched by this point, but a null or empty list
                    // returns an empty result before any query is made.
                    if (items == null || !items.Any())
                    {
                        return new ReturnedSaveFuncInfo();
                    }
                    foreach (var guid in items)
                    {
                        U? item =await db.Set<U>().FirstOrDefaultAsync(p => p.Guid == guid, token).ConfigureAwait(false);
                        if (item != null)
                        {
                            db.Set<U>().Remove(item);
                        }
                    }

                    return ret;
                }
                catch (Exception ex)
                {
                    // The failure is logged and returned in the result instead of being thrown;
                    // rows already marked before the failure stay marked in the context.
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }


        /// <summary>
        /// SingleOrDefaultAsync throws if two rows share the Guid, and that exception is logged and
        /// rethrown; when no row matches, null is handed to the mapper.
        /// </summary>
        public virtual async Task<T?> GetAsync(Guid guid, CancellationToken token, string tranName)
        {

            BaseModelContext dbcontext = null;
            using (JaegerMonitor _ = new JaegerMonitor(nameof(GetAsync)))
                try
                {
                    dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    U? item = await dbcontext.Set<U>().SingleOrDefaultAsync(x => x.Guid == guid, token).ConfigureAwait(false);

                    // item can be null here, so whatever the mapper returns for null is the
                    // result.
                    return await MapFromDatabase.MapAsync(ContextGuid, item, default, tranName, token).ConfigureAwait(false);
                }
                catch (ThreadAbortException) { throw; }
                catch (OperationCanceledException) { throw; }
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
                    if (string.IsNullOrEmpty(tranName) && dbcontext != null)
                    {
                        await dbcontext.DisposeAsync().ConfigureAwait(false);
                    }
                }
        }
        /// <summary>
        /// Requires a transaction name and marks at most one matching row for removal; a Guid with
        /// no row returns an empty result, and nothing is saved here.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) { throw new ArgumentNullException(nameof(tranName)); }
            using (JaegerMonitor _ = new JaegerMonitor(nameof(RemoveAsync)))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    BaseModelContext? dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                    U? found = await dbcontext.Set<U>().FirstOrDefaultAsync(x => x.Guid == item, token).ConfigureAwait(false);
                    if (found != null)
                    {
                        dbcontext.Set<U>().Remove(found);
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Removes every stored row whose Guid is not in items: with stored A, B and C and items
        /// holding only A, rows B and C are marked for removal; if items holds all three, an empty
        /// result is returned.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) { throw new ArgumentNullException(nameof(tranName)); }
            using (JaegerMonitor _ = new JaegerMonitor(nameof(KeepRangeAsync)))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    BaseModelContext? db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                    // ToList loads every U row into memory before the Guids are projected, and
                    // each Guid chosen for removal is then fetched again by its own query.
                    var call = db.Set<U>()?.ToList().Select(x => x.Guid);

                    var result = call.Except(items);
                    if (!result.Any())
                    {
                        return new ReturnedSaveFuncInfo();
                    }


                    foreach (var guid in result)
                    {
                        U? item =await db.Set<U>().FirstOrDefaultAsync(p => p.Guid == guid, token).ConfigureAwait(false);
                        if (item != null)
                        {
                            db.Set<U>().Remove(item);
                        }
                    }
                    return ret;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
        /// <summary>
        /// Requires a transaction name; assigns a Guid if needed, maps the item to a row and adds
        /// or updates it by that Guid, returning any failure in the result.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> SaveAsync(T item, CancellationToken token, string tranName)
        {

            if (string.IsNullOrEmpty(tranName)) { throw new ArgumentNullException(nameof(tranName)); }
            using (JaegerMonitor _ = new JaegerMonitor(nameof(SaveAsync)))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    BaseModelContext dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    // The new Guid is written onto the caller's item before mapping, so the mapped
                    // row and the AddOrUpdateAsync key both use it and the caller sees it
                    // afterwards.
                    if (item.Guid == Guid.Empty)
                    {
                        item.Guid = Guid.NewGuid();
                    }
                    U itemtosave = await MapToDatabase.MapAsync(ContextGuid, item, default, tranName, token).ConfigureAwait(false);
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(itemtosave, itemtosave.Guid).ConfigureAwait(false));
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Unlike the other write methods it accepts an empty transaction name and never disposes
        /// or saves the context it fetched.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<T> items, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (JaegerMonitor monitor = new JaegerMonitor(nameof(SaveRangeAsync)))
            {
                try
                {
                    BaseModelContext dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    foreach (var dataitem in await MapToDatabase.MapListAsync(ContextGuid, items?.ToList(), default, tranName, token).ConfigureAwait(false))
                    {
                        // Each mapped row is marked Saved and then passed to Update, which only
                        // tracks it in the context; the write happens when the context is saved.
                        dataitem.ServerStatus = ServerStatusForClient.Saved;
                        dbcontext.Update(dataitem);
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
        /// <summary>
        /// Copies a save response onto the stored row with the matching Guid; a missing row returns
        /// an empty result, and a cancellation is returned in the result without being logged.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) { throw new ArgumentNullException(nameof(tranName)); }
            using (JaegerMonitor _ = new JaegerMonitor(nameof(SetSaveResultAsync)))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    token.ThrowIfCancellationRequested();
                    BaseModelContext dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    U? itemToSave = await dbcontext.Set<U>().Where(x => x.Guid == item.Guid).FirstOrDefaultAsync(token).ConfigureAwait(false);
                    if (itemToSave == null)
                    {
                        return ret;
                    }

                    itemToSave.HostRefrenced = item.HostRefrenced;

                    // A failed save becomes ErrorSending; a successful one becomes Saved when the
                    // cache for this context reports a Client source, and Retrieved otherwise.
                    if (!item.SaveResultStatus)
                    {
                        itemToSave.ServerStatus = ServerStatusForClient.ErrorSending;
                    }
                    else
                    {
                        if (ClsCache.GetCache(this.ContextGuid).Source == ENSource.Client)
                        {
                            // from client side we dont want to mark retreived on the client
                            itemToSave.ServerStatus = ServerStatusForClient.Saved;
                        }
                        else
                        {
                            itemToSave.ServerStatus = ServerStatusForClient.Retrieved;
                        }

                    }


                    // Local time, not UTC.
                    itemToSave.Modified = DateTime.Now;

                    itemToSave.DeliveryMessage = item.Message;
                    itemToSave.DeliveryShortMessage = item.Shortmessage;

                    dbcontext.Update(itemToSave);
                }
                catch (OperationCanceledException ex)
                { ret.AddReturnedValue(ex); }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }

        }


        /// <summary>
        /// Records a delivery outcome on the stored row; unlike the methods that refuse an empty
        /// name, it saves and disposes its own context when no transaction name is given.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, string tranName)
        {
            using (JaegerMonitor _ = new JaegerMonitor(nameof(SetDeliveryAsync)))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                BaseModelContext dbcontext = null;
                try
                {
                    dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    // A token that is already cancelled returns a cancellation error in the result
                    // before any lookup is made.
                    if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                    token.ThrowIfCancellationRequested();
                    U? itemToSave =await dbcontext.Set<U>().Where(x => x.Guid == del.Guid).FirstOrDefaultAsync().ConfigureAwait(false);
                    if (itemToSave != null)
                    {
                        // DeliveryStatus true gives Saved and false gives Bad, so a delivered row
                        // drops out of GetAllNotSentAsync.
                        itemToSave.ServerStatus = del.DeliveryStatus ? ServerStatusForClient.Saved : ServerStatusForClient.Bad;
                        itemToSave.DeliveryDate = DateTime.Now;
                        itemToSave.DeliveryId = del.DeliveryId;
                        itemToSave.DeliveryMessage = del.Message;
                        itemToSave.DeliveryShortMessage = del.ShortMessage;
                        dbcontext.Update(itemToSave);
                        // Changes are saved here only when this call owns the context; inside a
                        // named transaction the caller saves them.
                        if (string.IsNullOrEmpty(tranName))
                            await dbcontext.SaveChangesAsync(token).ConfigureAwait(false);
                    }
                    else
                    {
                        // No row with that Guid is not treated as an error; an empty result is
                        // returned.
                        return ret;
                    }
                }
                catch (OperationCanceledException ex)
                { ret.AddReturnedValue(ex); }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName) && dbcontext != null)
                        await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
                return ret;
            }

        }
        // The interface's forms: tryCount is taken and not used, as this layer does not retry.
        public virtual Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null) => DeleteRangeAsync(items, token, tranName);
        public virtual Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null) => KeepRangeAsync(items, token, tranName);
        public virtual Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, short tryCount, CancellationToken token, string tranName = null) => RemoveAsync(item, token, tranName);
        public virtual Task<ReturnedSaveFuncInfo> SaveAsync(T item, short tryCount, CancellationToken token, string tranName = null) => SaveAsync(item, token, tranName);
        public virtual Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<T> items, short tryCount, CancellationToken token, string tranName = null) => SaveRangeAsync(items, token, tranName);
        public virtual Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName = null) => SetSaveResultAsync(item, token, tranName);
        /// <summary>
        /// With tranName defaulting to the empty string, a call that omits it makes
        /// SetDeliveryAsync save and dispose its own context.
        /// </summary>
        public virtual Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "") => SetDeliveryAsync(del, token, tranName);
        /// <summary>
        /// Blocks the calling thread until GetAsync completes.
        /// </summary>
        public virtual T Get(Guid guid, CancellationToken token, string tranName = null) => GetAsync(guid, token, tranName).GetAwaiter().GetResult();
        /// <summary>
        /// Returns the Guids of rows whose ServerStatus is not Saved, Retrieved or BeingRetrieved,
        /// in a random order.
        /// </summary>
        public virtual async Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            using (JaegerMonitor _ = new JaegerMonitor(nameof(GetAllNotSentAsync)))
            {
                // Fetched before the try, so if GetContextAsync throws, the finally block is never
                // reached and there is nothing to dispose.
                BaseModelContext dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    // The first ToList runs the filter in the database; ordering by Guid.NewGuid()
                    // then shuffles the list in memory, so two calls over rows A, B and C can
                    // return them in different orders.
                    return dbcontext.Set<U>()
                        .Where(x => x.ServerStatus != ServerStatusForClient.Saved &&
                                    x.ServerStatus != ServerStatusForClient.Retrieved &&
                                    x.ServerStatus != ServerStatusForClient.BeingRetrieved)
                        .Select(x => x.Guid)
                        .ToList()
                        .OrderBy(x => Guid.NewGuid()).ToList();
                }
                catch (OperationCanceledException) { throw; }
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
                        await dbcontext.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }





        /// <summary>
        /// Sets _isDisposed first, so a second call returns at once; after this, dbContext is null
        /// and the members that read it can't be used, and any exception from disposing the holder
        /// is logged, not thrown.
        /// </summary>
        public virtual void Dispose()
        {
            try
            {

                if (_isDisposed)
                {
                    return;
                }
                _isDisposed = true;
                dbContext?.Dispose();
                dbContext = null;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

        }
    }
}
