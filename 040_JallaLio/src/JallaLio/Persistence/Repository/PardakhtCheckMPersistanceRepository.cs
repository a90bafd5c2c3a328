/*
 * Stores and loads cheque rows attached to a payment document, converting between business objects
 * and database entities through the nested mapper, which serves both mapping directions. Reads get
 * a context from the shared ContextHolder and dispose it only when no transaction name is given.
 * Both save methods require a transaction name and leave the context to whoever owns that
 * transaction. The save overload that takes the payment master also creates a spending operation
 * for each cheque row that has none, unless the system is PardakhtCheck. After a save with no
 * recorded error, a cache event announces the change.
 */
#region

using JallaLio.Entities.Accounting.Cheque;
using JallaLio.Entities.Details;
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Accounting;
using Core.Repository;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.ViewBusiness.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.Configs;
using PacketParser.Mapping;
using Serilog;
using System.Linq.Expressions;

#endregion

#nullable disable

// ReSharper disable once CheckNamespace
namespace JallaLio.Persistence.Repository
{
    internal class PardakhtCheckMPersistanceRepository :
        PersistenceMasterRepository<PardakhtCheckMBusiness, PardakhtCheckM>, IPardakhtCheckMRepository
    {
        #region Property

        /// <summary>
        /// Helper repository built on the same ContextHolder as this one, so its reads share the
        /// caller's transaction; it is released in Dispose.
        /// </summary>
        private ViewCheckMPersistenceRepository _view;

        /// <summary>
        /// Both directions return the same mapper instance, which implements both IItemAsyncMapper
        /// interfaces.
        /// </summary>
        public override IItemAsyncMapper<PardakhtCheckM, PardakhtCheckMBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<PardakhtCheckMBusiness, PardakhtCheckM> MapToDatabase => Mapper;
        /// <summary>
        /// Set at the start of Dispose so that repeated Dispose calls return at once.
        /// </summary>
        public bool IsDisposed { get; private set; }
        private mapper Mapper { get; set; } = new mapper();

        #endregion

        #region Constructor

        public PardakhtCheckMPersistanceRepository(ContextHolder db) : base(db)
        {
            // The view repository shares the ContextHolder passed to the base, so a transaction
            // name given to this repository's methods reaches it as well.
            _view = new ViewCheckMPersistenceRepository(db);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs at most once: the flag is set before anything is released, so a failure part-way
        /// still marks the object disposed. Any exception is logged and swallowed, so Dispose never
        /// throws to the caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                IsDisposed = true;
                // The mapper is dropped here, so MapFromDatabase and MapToDatabase return null
                // after disposal.
                Mapper = null;
                _view?.Dispose();
                _view = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Returns the cheque rows that reference the given cheque Guid, ordered by the
        /// registration date of their linked payment item.
        /// </summary>
        public async Task<IEnumerable<PardakhtCheckMBusiness>> GetAllWithChequeGuidAsync(Guid chequeGuid, CancellationToken token, string tranName)
        {
            // With an empty tranName the context belongs to this call and is disposed in the
            // finally block; otherwise the transaction owner disposes it.
            var model = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, Config.AppConfig.WaitTimeOut);
            try
            {
                var source = EntityCache.ClsCache.GetCache(ContextGuid).Source;

                // The query is filtered by cheque Guid and sorted by PardakhtItem.DateSabt before
                // any row is loaded; the mapper then materialises and converts it.
                var items = model.PardakhtCheckM.Where(q => q.GuidCheck == chequeGuid)?.OrderBy(q => q.PardakhtItem.DateSabt);

                if (items != null)
                    return await MapFromDatabase.MapListAsync(ContextGuid, items, tranName: tranName, token: token);

                if (source == ENSource.Cache)
                    return null;

                var view = await _view.GetAsync(chequeGuid, token, tranName);

                if (view is null)
                    return null;

                return items.
                    Select(q => new PardakhtCheckMBusiness(ContextGuid)
                    {
                        ContextGuid = ContextGuid,
                        DecimalGuid = default,
                        RowDesc = view.Description,
                        Guid = Guid.NewGuid(),
                        GuidCheck = view.Guid,
                        MasterGuid = view.GuidSanad,
                        Modified = view.Modified,
                        Price = view.Price,
                        Status = true
                    });
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown unchanged, so callers see the original
                // exception.
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await model.DisposeAsync(nameof(GetAllWithChequeGuidAsync));
            }
        }

        /// <summary>
        /// Saves cheque rows under a payment master and, for any system other than PardakhtCheck,
        /// first records a spending operation for each cheque. Errors from the operation step and
        /// from each row write are collected in one result, not thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<PardakhtCheckMBusiness> items,
            PardakhtBusiness masterItem, EnSystem system, short trycount, CancellationToken token, string tranName)
        {
            // A transaction name is required because the context is not disposed here; the
            // caller's transaction owns it and decides on commit.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var monitor = new JaegerMonitor(nameof(SaveAsync));
            var ret = new ReturnedSaveFuncInfo();

            // Validation runs before the try block, so this ArgumentException reaches the caller
            // instead of being added to the result. A null list skips the check, because null ==
            // true is false.
            if (items?.Any(p => p.Guid == Guid.Empty) == true)
                throw new ArgumentException($"one or more items in list contains empty value for field {nameof(EntityCache.Business.EntityBase.Guid)}");

            try
            {
                // For a null list, null > 0 is false, so the method returns an empty result and
                // raises no event.
                if (items?.Count() > 0)
                {
                    // Items are mapped before the loop, so credit account Guids are resolved
                    // inside the same transaction.
                    var des = await MapToDatabase.MapListAsync(ContextGuid, items, null, tranName, token);

                    var modelBase = await dbContext.GetContextAsync(tranName, Config.AppConfig.WaitTimeOut);
                    var dbcontext = (Acc_ModelContext)modelBase;

                    foreach (var item in des)
                    {
                        // The operation lookup uses the row's own Guid, so an operation already
                        // saved under that Guid is not created again when the same rows are saved
                        // twice.
                        if (system != EnSystem.PardakhtCheck)
                        {
                            var chequeOperation = await dbcontext.ChequeMOperation.FindAsync(item.Guid);
                            var check = await dbcontext.ReceptionCheck.FindAsync(item.GuidCheck);

                            if (chequeOperation is null)
                            {
                                // IsSanadAffective is true only when the cheque is found and is
                                // not a transferred one. For example, a found cheque with
                                // IsEnteghali false gives true; a found cheque with IsEnteghali
                                // true, or a missing cheque, gives false.
                                var by = new ChequeMOperationConfig
                                {
                                    CashierGuid = masterItem.UserGuid,
                                    ChequeGuid = item.GuidCheck,
                                    DateM = masterItem.Date,
                                    System = EnSystem.Pardakht,
                                    Guid = item.Guid,
                                    SanadNo = masterItem.SanadNo,
                                    IsSanadAffective = check is not null && !check.IsEnteghali
                                };

                                // The operation is always tagged EnSystem.Pardakht, whatever
                                // system was passed in, and is linked to the master's Guid and its
                                // moein and tafsil accounts.
                                ret.AddReturnedValue(await ChequeMOperationBusiness.KharjKardanAsync(
                                    ContextGuid,
                                    by,
                                    masterItem.Guid,
                                    masterItem.MoeinGuid,
                                    masterItem.TafsilGuid,
                                    0,
                                    token,
                                    tranName, disableCheckExistChequeDocument: false));
                            }
                        }

                        // The master Guid from masterItem overwrites whatever the mapper copied
                        // from the business object.
                        item.MasterGuid = masterItem.Guid;
                        ret.AddReturnedValue(
                             await dbcontext.AddOrUpdateAsync(item, item.Guid));
                    }

                    // The event fires only when neither the operation step nor any row write
                    // reported an error.
                    if (!ret.HasError)
                        EntityCache.ClsCache.GetCache(ContextGuid).BusinessAggregator.Events.ChequM.RaiseOperationSaved(this, EventArgs.Empty);
                }
            }
            catch (ThreadAbortException)
            {
                // ThreadAbortException is rethrown; every other exception is logged and added to
                // the result.
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Same flow as the overload above without the cheque operation step: each mapped row gets
        /// masterGuid and is added or updated by its own Guid.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<PardakhtCheckMBusiness> items, Guid masterGuid, short trycount, CancellationToken token,
            string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var monitor = new JaegerMonitor(nameof(SaveAsync));
            var ret = new ReturnedSaveFuncInfo();

            if (items?.Any(p => p.Guid == Guid.Empty) == true)
                throw new ArgumentException($"one or more items in list contains empty value for field {nameof(EntityCache.Business.EntityBase.Guid)}");

            try
            {
                // A null or empty list writes nothing and returns an empty result without raising
                // the event.
                if (items?.Count() > 0)
                {
                    var des = await MapToDatabase.MapListAsync(ContextGuid, items, null, tranName, token);

                    var modelBase = await dbContext.GetContextAsync(tranName, Config.AppConfig.WaitTimeOut);
                    var dbcontext = (Acc_ModelContext)modelBase;

                    foreach (var item in des)
                    {
                        item.MasterGuid = masterGuid;
                        ret.AddReturnedValue(
                             await dbcontext.AddOrUpdateAsync(item, item.Guid));
                    }

                    if (!ret.HasError)
                        EntityCache.ClsCache.GetCache(ContextGuid).BusinessAggregator.Events.ChequM.RaiseOperationSaved(this, EventArgs.Empty);
                }
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Loads every cheque row in the table. An empty table returns null rather than an empty
        /// list, so callers must check for null.
        /// </summary>
        public async Task<IEnumerable<PardakhtCheckMBusiness>> GetAllAsync(CancellationToken token,
            string tranName)
        {
            var model = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, Config.AppConfig.WaitTimeOut);
            using var monitor = new JaegerMonitor(nameof(GetAllAsync));
            try
            {
                var items = await model.PardakhtCheckM.ToListAsync(token);

                return items is null || !items.Any() ? null : await MapFromDatabase.MapListAsync(ContextGuid, items, tranName: tranName, token: token);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // The context is disposed only when this call opened it, that is, when no
                // transaction name was supplied.
                if (string.IsNullOrEmpty(tranName))
                    await model.DisposeAsync(nameof(GetAllAsync));
            }
        }

        #endregion

        #region Classes

        /// <summary>
        /// Converts in both directions between PardakhtCheckMBusiness and the PardakhtCheckM
        /// entity; each MapAsync handles one direction.
        /// </summary>
        private class mapper :
            IItemAsyncMapper<PardakhtCheckMBusiness, PardakhtCheckM>,
            IItemAsyncMapper<PardakhtCheckM, PardakhtCheckMBusiness>
        {
            /// <summary>
            /// Business to entity: copies the fields onto the given destination, or onto a new
            /// entity when none is passed. A null source yields null.
            /// </summary>
            public async Task<PardakhtCheckM> MapAsync(string contextGuid, PardakhtCheckMBusiness source,
                PardakhtCheckM destination = null, string tranName = "",
                CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor(nameof(MapAsync));
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return destination;
                    }

                    destination ??= new PardakhtCheckM();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    // A null description is stored as an empty string.
                    destination.Description = source.RowDesc ?? "";
                    destination.GuidCheck = source.GuidCheck;
                    destination.SayadiName = source.SayadiName;
                    destination.SayadiNationalCode = source.SayadiNationalCode;
                    destination.Price = source.Price;
                    destination.MasterGuid = source.MasterGuid;
                    // The credit account Guids are read through the business object's async
                    // getters, using the caller's transaction name.
                    destination.CreditMoeinGuid = await source.GetCreditMoeinGuidAsync(token, tranName);
                    destination.CreditTafsilGuid = await source.GetCreditTafsilGuidAsync(token, tranName);
                    destination.SayadiRegistered = source.SayadiRegistered;
                    destination.Ordinal = source.Ordinal;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return destination;
            }

            /// <summary>
            /// Entity to business: runs synchronously and wraps the result in a completed Task. A
            /// null source yields null.
            /// </summary>
            public Task<PardakhtCheckMBusiness> MapAsync(string contextGuid, PardakhtCheckM source,
                PardakhtCheckMBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor(nameof(MapAsync));
                {
                    try
                    {
                        if (source is null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        destination ??= new PardakhtCheckMBusiness(contextGuid);

                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.RowDesc = source.Description;
                        destination.GuidCheck = source.GuidCheck;
                        destination.Price = source.Price;
                        // The credit Guids and the ordinal are set through setter methods, not
                        // plain properties.
                        destination.SetCreditMoeinGuid(source.CreditMoeinGuid);
                        destination.SetCreditTafsilGuid(source.CreditTafsilGuid);
                        destination.MasterGuid = source.MasterGuid;
                        destination.SayadiName = source.SayadiName;
                        destination.SayadiNationalCode = source.SayadiNationalCode;
                        destination.SayadiRegistered = source.SayadiRegistered;
                        // The ordinal is tagged with EnSystem.PardakhtDetail.
                        destination.SetOrdinal(EnSystem.PardakhtDetail, source.Ordinal);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                        throw;
                    }
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// List mapping is done by MapperUtilities.MapListAsync, which receives this mapper
            /// instance and the optional destination list.
            /// </summary>
            public Task<List<PardakhtCheckM>> MapListAsync(string contextGuid, IEnumerable<PardakhtCheckMBusiness> source,
                List<PardakhtCheckM> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid,
                this, destination, tranName, 20);

            public Task<List<PardakhtCheckMBusiness>> MapListAsync(string contextGuid, IEnumerable<PardakhtCheckM> source,
                List<PardakhtCheckMBusiness> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync(source,
                contextGuid, this, destination, tranName, 20);
        }

        #endregion
    }
}
