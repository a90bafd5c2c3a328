/*
 * Stores and loads the cheque lines of a payment (PardakhtCheckM) through an Entity Framework
 * accounting context, converting between business objects and database entities with a nested
 * two-way mapper. Reads borrow a context from the shared ContextHolder under an optional
 * transaction name and dispose it in a finally block only when no name was passed; with a name,
 * the context is left open for the rest of that transaction. Both saves require a transaction
 * name, map the business items to entities, stamp each entity with the master payment's Guid and
 * upsert them one by one. The save that takes a PardakhtBusiness first records a cheque spend
 * operation for each line unless the system is Sarmayegozari. The cheque-operation saved event is
 * raised only when no step reported an error.
 */
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using EntityCache;
using EntityCache.Business;
using EntityCache.Core;
using JallaLio.Persistence.Repositories.Accounting;
using PacketParser.BusinessLayer;
using Core.Repository;
using PacketParser.Filters.Configs;
using JallaLio.Entities.Accounting.Cheque;
using EntityCache.Business.Accounting.Cheque;
using JallaLio.Entities.Details;

namespace JallaLio.Persistence.Repository
{
    /// <summary>
    /// Detail repository for payment cheque lines, built on PersistenceMasterRepository, which
    /// reaches its entity conversions through the two mapping properties below.
    /// </summary>
    internal class PardakhtCheckMPersistanceRepository : PersistenceMasterRepository<PardakhtCheckMBusiness, JallaLio.Entities.Details.PardakhtCheckM>, IPardakhtCheckMRepository
    {
        /// <summary>
        /// Both mapping directions return the same nested mapper instance, which implements both
        /// interfaces.
        /// </summary>
        public override IItemAsyncMapper<JallaLio.Entities.Details.PardakhtCheckM, PardakhtCheckMBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<PardakhtCheckMBusiness, JallaLio.Entities.Details.PardakhtCheckM> MapToDatabase => Mapper;
        /// <summary>
        /// Set by Dispose so that a second Dispose call returns at once.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Created with the repository and set to null on Dispose, after which both mapping
        /// properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        /// <summary>
        /// Repository over the cheque view, created on the same ContextHolder; only
        /// GetAllWithChequeGuidAsync uses it.
        /// </summary>
        ViewCheckMPersistenceRepository _view;
        public PardakhtCheckMPersistanceRepository(ContextHolder db)
            : base(db)
        {
            _view = new ViewCheckMPersistenceRepository(db);
        }

        /// <summary>
        /// Sets the flag before releasing anything, so a call that re-enters Dispose stops at the
        /// check. Any exception raised during cleanup is logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                IsDisposed = true;
                Mapper = null;
                _view?.Dispose();
                _view = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Returns the payment cheque lines for one cheque, ordered by the registration date of
        /// their parent payment item.
        /// </summary>
        public async Task<IEnumerable<PardakhtCheckMBusiness>> GetAllWithChequeGuidAsync(Guid chequeGuid,
            CancellationToken token, string tranName)
        {
            // When tranName is null or empty, the finally block disposes this context after the
            // work completes; otherwise the context stays open.
            var accContext = await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            Acc_ModelContext dbcontext = (Acc_ModelContext)accContext;
            try
            {
                // The cache's source setting decides whether the view repository may be consulted.
                var source = ClsCache.GetCache(ContextGuid).Source;
                // Builds a deferred query that runs only when MapListAsync enumerates it. The
                // context is still open at that point because the finally block runs only after
                // the awaited mapping has finished.
                var ret = dbcontext.PardakhtCheckM.Where(q => q.GuidCheck == chequeGuid)?.OrderBy(q => q.PardakhtItem.DateSabt);
                if (ret != null)
                    return await MapFromDatabase.MapListAsync(ContextGuid, ret,
                        null, tranName, token).ConfigureAwait(false);
                
                // When the cache source is the database, no view lookup is tried and null is
                // returned.
                if (source == ENSource.DataBase)
                    return null;

                // Otherwise the view repository is queried by the cheque Guid, and a null result
                // from it yields null.
                var rets = await _view.GetAsync(chequeGuid, token, tranName).ConfigureAwait(false);
                if (rets == null)
                    return null;
                return await MapFromDatabase.MapListAsync(ContextGuid, ret,
                    null, tranName, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown unchanged so callers can tell it apart from failures.
                throw;
            }
            catch (Exception ex)
            {
                // Provider errors whose message reports a user cancel or a closed connection
                // become OperationCanceledException, so callers handle them like a token cancel.
                // Other errors are logged and rethrown.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new System.OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Only a context taken without a transaction name is disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync(nameof(GetAllWithChequeGuidAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Khazane\\Pardakht\\PardakhtCheckMPersistanceRepository.cs").ConfigureAwait(false);

            }


        }
        /// <summary>
        /// Overload that ignores tryCount and forwards every other argument to the five-argument
        /// SaveAsync.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<PardakhtCheckMBusiness> items, PardakhtBusiness masterItem, EnSystem system, short tryCount, CancellationToken token, string tranName) => SaveAsync(items, masterItem, system, token, tranName);
        /// <summary>
        /// Saves cheque lines under a payment and records a spend operation for each cheque where
        /// needed. Errors from the operations and the upserts are collected into the returned
        /// ReturnedSaveFuncInfo rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<PardakhtCheckMBusiness> items,
            PardakhtBusiness masterItem, EnSystem system, CancellationToken token, string tranName)
        {
            // Saves run only inside a named transaction, so an empty name is rejected before any
            // work is done.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using (var monitor = new JaegerMonitor(nameof(SaveAsync),
                "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Khazane\\Pardakht\\PardakhtCheckMPersistanceRepository.cs"))
            {
                var ret = new ReturnedSaveFuncInfo();
                // This check sits outside the try, so an empty Guid reaches the caller as an
                // ArgumentException instead of being folded into the result.
                if (items?.Any(p => p.Guid == Guid.Empty) == true)
                    throw new ArgumentException($"one or more items in list contains empty value for field {nameof(PardakhtCheckMBusiness.Guid)}");
                try
                {
                    // A null or empty list writes nothing, raises no event and returns an empty
                    // result.
                    if (items?.Count() > 0)
                    {
                        // Maps all items before the loop; the mapper resolves each item's credit
                        // moein and tafsil Guids asynchronously.
                        var des = await MapToDatabase.MapListAsync(ContextGuid, items,
                            null, tranName, token).ConfigureAwait(false);
                        // The context is not disposed in this method, because tranName is always
                        // set by this point.
                        var context = await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
                        Acc_ModelContext dbcontext = (Acc_ModelContext)context;
                        foreach (var item in des)
                        {
                            // For any system other than Sarmayegozari, each line looks up an
                            // existing cheque operation keyed by the line's own Guid and the
                            // reception cheque row keyed by GuidCheck.
                            if (system != EnSystem.Sarmayegozari)
                            {
                                var chequeOperation = await dbcontext.ChequeMOperation.FindAsync(item.Guid).ConfigureAwait(false);
                                var recptCheck = await dbcontext.ReceptionCheck.FindAsync(item.GuidCheck).ConfigureAwait(false);
                                // A spend operation is recorded when none exists for the line, or
                                // when the existing one's AsGuid differs from item.MasterGuid.
                                // That MasterGuid is still the value the mapper copied from the
                                // business item, because the new master Guid is stamped only later
                                // in the loop.
                                if (chequeOperation == null || (chequeOperation.AsGuid != item.MasterGuid && system != EnSystem.Sarmayegozari))
                                {
                                    // The configuration takes the cashier, date and document
                                    // number from the master payment and uses the line's Guid as
                                    // the operation Guid, which lets the FindAsync lookup locate
                                    // the operation on a later save.
                                    var cnf = new ChequeMOperationConfig()
                                    {
                                        CashierGuid = masterItem.UserGuid,
                                        ChequeGuid = item.GuidCheck,
                                        DateM = masterItem.Date,
                                        System = system,
                                        Guid = item.Guid,
                                        SanadNo = masterItem.SanadNo,
                                        IsSanadAffective = recptCheck is { IsEnteghali: false }
                                    };

                                    // The operation's result is merged into ret. A failure there
                                    // blocks the saved event but does not stop the loop, so the
                                    // line is still upserted.
                                    ret.AddReturnedValue(await
                                        ChequeMOperationBusiness.KharjKardanAsync(ContextGuid,
                                            cnf, masterItem.Guid, masterItem.MoeinGuid, masterItem.TafsilGuid, (short)0, token, tranName, false).ConfigureAwait(false));
                                }
                            }


                            // Stamps the payment's Guid after the operation check, overwriting
                            // whatever MasterGuid the mapper copied.
                            item.MasterGuid = masterItem.Guid;
                            // Inserts or updates the entity by its Guid and adds the outcome to
                            // the combined result.
                            ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(item, item.Guid).ConfigureAwait(false));
                        }

                        // Raised once for the whole batch, and only when no operation or upsert
                        // reported an error.
                        if (!ret.HasError)
                            ClsCache.GetCache(ContextGuid).BusinessAggregator.Events.ChequM.RaiseOperationSaved(
                                this, EventArgs.Empty);
                    }
                }
                catch (ThreadAbortException)
                {
                    // Thread aborts propagate; every other exception is logged and added to ret.
                    // Results gathered before the exception stay in ret.
                    throw;
                }
                catch (Exception t)
                {
                    // The caller receives a result that carries the error instead of an exception.
                    WebErrorLog.Instance.StartLog(t);
                    ret.AddReturnedValue(t);
                }

                return ret;
            }
        }
        /// <summary>
        /// Plain save without cheque operations: every mapped line gets masterGuid and is upserted.
        /// Validation, error collection and event rules are the same as in the save above.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<PardakhtCheckMBusiness> items, Guid masterGuid, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using (var monitor = new JaegerMonitor(nameof(SaveAsync),
                "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Khazane\\Pardakht\\PardakhtCheckMPersistanceRepository.cs"))
            {
                var ret = new ReturnedSaveFuncInfo();
                if (items?.Any(p => p.Guid == Guid.Empty) == true)
                    throw new ArgumentException($"one or more items in list contains empty value for field {nameof(PardakhtCheckMBusiness.Guid)}");
                try
                {
                    if (items?.Count() > 0)
                    {
                        var des = await MapToDatabase.MapListAsync(ContextGuid, items,
                            null, tranName, token).ConfigureAwait(false);
                        var context = await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
                        Acc_ModelContext dbcontext = (Acc_ModelContext)context;
                        foreach (var item in des)
                        {
                            // Replaces any MasterGuid the mapper copied with the supplied master
                            // Guid before the upsert.
                            item.MasterGuid = masterGuid;
                            ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(item, item.Guid).ConfigureAwait(false));
                        }

                        // The event fires only when every upsert succeeded.
                        if (!ret.HasError)
                            ClsCache.GetCache(ContextGuid).BusinessAggregator.Events.ChequM.RaiseOperationSaved(
                                this, EventArgs.Empty);
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception t)
                {
                    WebErrorLog.Instance.StartLog(t);
                    // As in the other save, the exception becomes part of the returned result and
                    // is not rethrown.
                    ret.AddReturnedValue(t);
                }

                return ret;
            }
        }

        /// <summary>
        /// Loads the whole PardakhtCheckM table into memory and maps every row. An empty table
        /// returns null, not an empty sequence.
        /// </summary>
        public async Task<IEnumerable<PardakhtCheckMBusiness>> GetAllAsync(CancellationToken token,
            string tranName)
        {
            // As with the other read, this context is disposed in the finally block only when
            // tranName is empty.
            var accContext = await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            Acc_ModelContext dbcontext = (Acc_ModelContext)accContext;
            using (var monitor =
                new JaegerMonitor(nameof(GetAllAsync),
                    "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Khazane\\Pardakht\\PardakhtCheckMPersistanceRepository.cs"))
            {
                try
                {
                    var ret = await dbcontext.PardakhtCheckM.ToListAsync(token).ConfigureAwait(false);

                    if (ret?.Any() == true)
                    {
                        return await MapFromDatabase.MapListAsync(ContextGuid, ret, null, tranName, token).ConfigureAwait(false);
                    }

                    // Reached when the query returned no rows.
                    return null;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await dbcontext.DisposeAsync(nameof(GetAllAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Khazane\\Pardakht\\PardakhtCheckMPersistanceRepository.cs").ConfigureAwait(false);

                }
            }
        }

        /// <summary>
        /// Two-way converter between PardakhtCheckMBusiness and the PardakhtCheckM entity; the list
        /// overloads hand themselves to the shared MapListAsync extension.
        /// </summary>
        class mapper : IItemAsyncMapper<PardakhtCheckMBusiness, JallaLio.Entities.Details.PardakhtCheckM>,
            IItemAsyncMapper<JallaLio.Entities.Details.PardakhtCheckM, PardakhtCheckMBusiness>
        {
            /// <summary>
            /// Business to entity. Fills the given destination or a new entity, and returns null
            /// for a null source.
            /// </summary>
            public async Task<JallaLio.Entities.Details.PardakhtCheckM> MapAsync(string contextGuid, PardakhtCheckMBusiness source,
                JallaLio.Entities.Details.PardakhtCheckM destination = null,
                string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor(nameof(MapAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Khazane\\Pardakht\\PardakhtCheckMPersistanceRepository.cs"))
                {
                    try
                    {
                        if (source == null)
                            return destination = null;

                        destination ??= new JallaLio.Entities.Details.PardakhtCheckM();

                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        // A null row description is stored as an empty string.
                        destination.Description = source.RowDesc ?? "";

                        destination.GuidCheck = source.GuidCheck;
                        destination.SayadiName = source.SayadiName;
                        // The national code is kept as a string on the business side and parsed to
                        // a long for the entity.
                        destination.SayadiNationalCode = PacketParser.Utilities.ParseToLong(source.SayadiNationalCode);
                        destination.Price = source.Price;
                        destination.MasterGuid = source.MasterGuid;
                        // The credit account Guids are computed asynchronously from the business
                        // item rather than read from fields.
                        destination.CreditMoeinGuid = await source.GetCreditMoeinGuidAsync(token, tranName).ConfigureAwait(false);
                        destination.CreditTafsilGuid = await source.GetCreditTafsilGuidAsync(token, tranName).ConfigureAwait(false);
                        destination.SayadiRegistered = source.SayadiRegistered;
                        destination.Ordinal = source.Ordinal;

                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }

                    return destination;
                }
            }

            /// <summary>
            /// Entity to business. Creates the business object through its factory unless one is
            /// supplied, then copies the fields across.
            /// </summary>
            public async Task<PardakhtCheckMBusiness> MapAsync(string contextGuid,
                JallaLio.Entities.Details.PardakhtCheckM source,
                PardakhtCheckMBusiness destination = null,
                string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor(nameof(MapAsync), "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Khazane\\Pardakht\\PardakhtCheckMPersistanceRepository.cs"))
                {
                    try
                    {
                        if (source == null)
                            return destination = null;

                        // The factory receives the cheque Guid and description, so a factory-made
                        // destination always matches source.GuidCheck.
                        destination ??= await PardakhtCheckMBusiness.FactoryAsync(contextGuid, source.GuidCheck, source.Description, token, tranName).ConfigureAwait(false);
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.RowDesc = source.Description;

                        // Guards a caller-supplied destination: one that was built for a different
                        // cheque throws InvalidOperationException instead of being overwritten.
                        if (destination.GuidCheck != source.GuidCheck)
                            throw new InvalidOperationException("کسی که مپر رو صدا زده نباید guid اشتباه ست میکرده");

                        // Price and ordinal go through setters that take a system, and Khazane is
                        // always passed here, whatever system the caller works in.
                        destination.SetPrice(EnSystem.Khazane, source.Price);

                        destination.SetCreditMoeinGuid(source.CreditMoeinGuid);
                        destination.SetCreditTafsilGuid(source.CreditTafsilGuid);
                        destination.MasterGuid = source.MasterGuid;
                        destination.SayadiName = source.SayadiName;
                        // Stored as a long, returned as its decimal string; a value that began
                        // with leading zeros comes back without them.
                        destination.SayadiNationalCode = source.SayadiNationalCode.ToString();
                        destination.SayadiRegistered = source.SayadiRegistered;
                        // The entity ordinal is narrowed to short for the business setter.
                        destination.SetOrdinal(EnSystem.Khazane, (short)source.Ordinal);
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation passes through unchanged; the same message check as the
                        // repository reads converts provider cancel and closed-connection errors.
                        throw;
                    }
                    catch (Exception e)
                    {
                        if (e.Message.Contains("Operation cancelled by user.") ||
                            e.Message.Contains("Invalid operation. The connection is closed."))
                            throw new System.OperationCanceledException();
                        WebErrorLog.Instance.StartLog(e);
                        throw;
                    }

                    return destination;
                }
            }

            public Task<List<JallaLio.Entities.Details.PardakhtCheckM>> MapListAsync(string contextGuid,
                IEnumerable<PardakhtCheckMBusiness> source,
                List<JallaLio.Entities.Details.PardakhtCheckM> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                // Converts a list of business items by passing this mapper to the MapListAsync
                // extension; the token parameter is not passed along.
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<PardakhtCheckMBusiness>> MapListAsync(string contextGuid,
                IEnumerable<JallaLio.Entities.Details.PardakhtCheckM> source,
                List<PardakhtCheckMBusiness> destination = null, string tranName = "",
                CancellationToken token = default)
            {
                // Converts a list of entities the same way, with this mapper handling each
                // element.
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }
    }
}
