/*
 * Stores and reads PardakhtChequeEntezami records through an Entity Framework context obtained
 * from a ContextHolder, converting between PardakhtChequeEntezamiBusiness and the database entity.
 * SaveAsync maps a business item to an entity and passes it to AddOrUpdateAsync, keyed on
 * ChequeGuid, inside a named transaction, and SaveRangeAsync repeats that for each item. GetAsync
 * finds the entity by key and maps it back. One private nested mapper serves both directions, and
 * Dispose sets it to null, so the repository must not be used after it is disposed.
 */
#region using

using JallaLio;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Khazane.Pardakht;
using EntityCache.Core.Repository.Accounting.Khazane.Pardakht;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

#endregion using

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Khazane.Pardakht
{
    internal class PardakhtChequeEntezamiPersistenceRepository
        : PersistenceNoGuidRepository<PardakhtChequeEntezamiBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht.PardakhtChequeEntezami>, IPardakhtChequeEntezamiRepository
    {
        /// <summary>
        /// Lets Dispose detect a repeated call; IsDisposed also reports true when only the base
        /// class has been disposed.
        /// </summary>
        private bool _isDisposed = false;
        public bool IsDisposed { get { return this._isDisposed || base.IsDisposed; } }
        /// <summary>
        /// The same instance implements both mapping interfaces, so MapToDatabase and
        /// MapFromDatabase both return this one object.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public override IItemAsyncMapper<PardakhtChequeEntezamiBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht.PardakhtChequeEntezami> MapToDatabase
        {
            get
            {
                return this.Mapper;
            }
        }
        public override IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht.PardakhtChequeEntezami, PardakhtChequeEntezamiBusiness> MapFromDatabase
        {
            get
            {
                return this.Mapper;
            }
        }
        public PardakhtChequeEntezamiPersistenceRepository(ContextHolder db) : base(db) { }

        /// <summary>
        /// The flag is set before the mapper is cleared and the base is disposed, so a second call
        /// returns at once; any exception is logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (this._isDisposed) return;
                this._isDisposed = true;
                this.Mapper = null;
                base.Dispose();
            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc);
            }
        }

        // Saves the items one at a time on the same transaction, collecting every result.
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PardakhtChequeEntezamiBusiness> items, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            // A null sequence is treated as empty and gives an empty result; because SaveAsync
            // rethrows, the first failing item ends the loop and later items are not attempted.
            foreach (var item in items ?? System.Linq.Enumerable.Empty<PardakhtChequeEntezamiBusiness>()) ret.AddReturnedValue(await SaveAsync(item, token, tranName).ConfigureAwait(false));
            return ret;
        }
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(PardakhtChequeEntezamiBusiness item, CancellationToken token, string tranName)
        {
            using JaegerMonitor monitor = new("SaveAsync");
            ReturnedSaveFuncInfo ret = new();
            try
            {
                // A null or empty transaction name is rejected before any context is requested,
                // whereas GetAsync accepts one.
                if (string.IsNullOrEmpty(tranName))
                    throw new ArgumentNullException(nameof(tranName));

                try
                {
                    // The cast assumes the holder returns an Acc_ModelContext; any other type
                    // throws InvalidCastException, which the handler below logs and rethrows.
                    var _db = (JallaLio.Model.Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);

                    var model = await MapToDatabase.MapAsync(
                        ContextGuid,
                        item,
                        token: token,
                        tranName: tranName
                        ).ConfigureAwait(false);
                    // The entity's ChequeGuid is passed as the key for the add-or-update, and the
                    // call's outcome is merged into ret.
                    ret.AddReturnedValue(await _db.AddOrUpdateAsync(model, model.ChequeGuid).ConfigureAwait(false));
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is passed on without logging, so a cancelled save is not
                    // reported as an error.
                    throw;
                }
                catch (Exception exc)
                {
                    WebErrorLog.Instance.StartLog(exc);
                    // The exception is recorded in ret but then rethrown, so the caller receives
                    // the exception and never this ret.
                    ret.AddReturnedValue(exc);
                    throw;
                }
                return ret;
            }
            finally { }
        }

        public async Task<PardakhtChequeEntezamiBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            // The context is requested outside the try, so a failure here is not logged and the
            // finally does not run.
            var _db = (JallaLio.Model.Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            try
            {
                try
                {
                    // FindAsync looks the row up by its key value, guid.
                    var dbItem = await _db.PardakhtChequeEntezami.FindAsync(guid).ConfigureAwait(false);
                    // A missing row gives null rather than an exception.
                    if (dbItem == null) return null;
                    var ret = await MapFromDatabase.MapAsync(ContextGuid, dbItem, token: token, tranName: tranName).ConfigureAwait(false);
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
                catch (Exception exc)
                {
                    // These two messages are turned into OperationCanceledException, so a user
                    // cancel or a closed connection looks to callers like a normal cancellation;
                    // any other error is logged and rethrown unchanged.
                    if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    else
                        WebErrorLog.Instance.StartLog(exc);
                    throw;
                }
            }
            finally
            {
                // With no transaction name, this call created its own context and disposes it
                // here; with a name, the context is left open for the rest of that transaction.
                if (string.IsNullOrEmpty(tranName)) await _db.DisposeAsync().ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Copies the same ten fields both ways; a field added to the entity or the business type
        /// must be added to both MapAsync methods, or it will silently not be saved or read.
        /// </summary>
        private class mapper : PacketParser.Mapping.IItemAsyncMapper<PardakhtChequeEntezamiBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht.PardakhtChequeEntezami>, PacketParser.Mapping.IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht.PardakhtChequeEntezami, PardakhtChequeEntezamiBusiness>
        {
            public Task<SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht.PardakhtChequeEntezami> MapAsync(string contextGuid, PardakhtChequeEntezamiBusiness source, SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht.PardakhtChequeEntezami destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    // A null source always gives a null result, even when a destination was
                    // supplied.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // A supplied destination is overwritten in place and returned, so a caller can
                    // refresh an existing entity; otherwise a new one is created.
                    destination ??= new SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht.PardakhtChequeEntezami();
                    destination.Modified = source.Modified;
                    destination.ChequeGuid = source.ChequeGuid;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Description = source.Description;
                    destination.DebitMoeinGuid = source.DebitMoeinGuid;
                    destination.DebitTafsilGuid = source.DebitTafsilGuid;
                    destination.CreditMoeinGuid = source.CreditMoeinGuid;
                    destination.CreditTafsilGuid = source.CreditTafsilGuid;
                    destination.SanadNo = source.SanadNo;
                    destination.PardakhtDateM = source.PardakhtDateM;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception exc)
                {
                    // Uses the same message check as GetAsync, so a mapping failure with either
                    // message also surfaces as a cancellation.
                    if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    else
                        WebErrorLog.Instance.StartLog(exc);
                    throw;
                }
                // The work is synchronous; the result is wrapped in a completed task only to fit
                // the async interface.
                return Task.FromResult(destination);
            }

            public Task<PardakhtChequeEntezamiBusiness> MapAsync(string contextGuid, SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht.PardakhtChequeEntezami source, PardakhtChequeEntezamiBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // A new business object is constructed with the caller's contextGuid; a
                    // supplied destination keeps whatever context it already had.
                    destination ??= new PardakhtChequeEntezamiBusiness(contextGuid);
                    destination.Modified = source.Modified;
                    destination.ChequeGuid = source.ChequeGuid;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Description = source.Description;
                    destination.DebitMoeinGuid = source.DebitMoeinGuid;
                    destination.DebitTafsilGuid = source.DebitTafsilGuid;
                    destination.CreditMoeinGuid = source.CreditMoeinGuid;
                    destination.CreditTafsilGuid = source.CreditTafsilGuid;
                    destination.SanadNo = source.SanadNo;
                    destination.PardakhtDateM = source.PardakhtDateM;
                    // A freshly read object is marked None so it does not count as changed until
                    // edited.
                    destination.ChangeStatus = EntityChangeSt.None;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception exc)
                {
                    // Same translation as above: the two known messages become
                    // OperationCanceledException and anything else is logged and rethrown.
                    if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    else
                        WebErrorLog.Instance.StartLog(exc);
                    throw;
                }
                return Task.FromResult(destination);
            }
            public Task<List<SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht.PardakhtChequeEntezami>> MapListAsync(string contextGuid, IEnumerable<PardakhtChequeEntezamiBusiness> source, List<SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht.PardakhtChequeEntezami> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // List mapping is handed to MapperUtilities with this mapper as the per-item
                // converter, so each element goes through the MapAsync above; the token parameter
                // is not passed along.
                return PacketParser.Mapping.MapperUtilities.MapListAsync<PardakhtChequeEntezamiBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht.PardakhtChequeEntezami>(source, contextGuid, this, destination, tranName, 20);
            }
            public Task<List<PardakhtChequeEntezamiBusiness>> MapListAsync(string contextGuid, IEnumerable<SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht.PardakhtChequeEntezami> source, List<PardakhtChequeEntezamiBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // The reverse list conversion likewise calls the entity-to-business MapAsync for
                // each element, so every item read this way also gets ChangeStatus None.
                return PacketParser.Mapping.MapperUtilities.MapListAsync<SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht.PardakhtChequeEntezami, PardakhtChequeEntezamiBusiness>(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
