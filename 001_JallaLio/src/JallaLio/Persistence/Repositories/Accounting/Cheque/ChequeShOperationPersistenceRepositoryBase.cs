/*
 * Stores and reads cheque state-change operation rows (ChequeShOperation) through an Entity
 * Framework Core context that is fetched by transaction name, and converts rows to and from
 * business objects with a nested two-way mapper. Reads (GetAllAsync, GetAllReportAsync) accept an
 * empty transaction name and then dispose the context they opened when they finish. Writes
 * (SetSanadNoAsync, RemoveByChequeGuidAsync, SaveAsync) reject an empty transaction name and never
 * dispose the context, which stays with its transaction. Errors are logged through WebErrorLog,
 * and the read and mapping paths turn two specific connection messages into
 * OperationCanceledException. Dispose clears the mapper, so the mapping properties return null
 * afterwards.
 */
#nullable disable

using System;
using Microsoft.EntityFrameworkCore;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository.Accounting.Cheque;
using JallaLio.Entities.Accounting.Cheque;
using EntityCache.Business.Accounting.Cheque;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Filters;
using System.Collections.Generic;
using JallaLio.Model;
using PacketParser.Entities;
using PacketParser.Mapping;
using System.Linq;
using JallaLio.Entities;
using JallaLio.Entities.Accounting;

namespace JallaLio.Persistence.Repositories.Accounting.Cheque
{
    /// <summary>
    /// Base class for synchronous operations pertaining to the ChequeShOperation
    /// </summary>
    internal abstract partial class ChequeShOperationPersistenceRepositoryBase : PersistenceSyncRepository<ChequeShOperationBusiness, ChequeShOperation>, IChequeShOperationRepository
    {
        /// <summary>
        /// Derived classes implement this; none of the methods in this class call it.
        /// </summary>
        public abstract Task<List<ChequeShInstantModel>> GetAllChequeShInstantAsync(DateTime dateM, CancellationToken token, string tranName);

        /// <summary>
        /// has Status property for soft delete.
        /// </summary>
        public override bool HasStatus
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// has Modified property for editable data.
        /// </summary>
        public override bool HasModified
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Set only by Dispose, where it makes a second call return at once.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Returns the same mapper instance as MapToDatabase, because that one nested class
        /// implements both mapping directions; after Dispose this is null, so a read that maps
        /// throws NullReferenceException, which GetAllAsync logs and rethrows.
        /// </summary>
        public override IItemAsyncMapper<ChequeShOperation, ChequeShOperationBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }
        public override IItemAsyncMapper<ChequeShOperationBusiness, ChequeShOperation> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }

        /// <summary>
        /// Created once per repository instance and shared by both mapping properties until Dispose
        /// sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// Constructor for use in derived classes only.
        /// </summary>
        internal ChequeShOperationPersistenceRepositoryBase(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Can be called more than once; any exception from the teardown is logged and not
        /// rethrown, so disposal never throws to the caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                // The flag is set before the teardown, so a later call returns early even if
                // base.Dispose threw the first time.
                IsDisposed = true;
                this.Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Each filter value that is set adds a condition, and the conditions are combined with
        /// AND. A null filter returns every row, whatever its StatusId. For example, a filter with
        /// only ChequeGuid set and StatusId 0 returns every operation of that cheque, with no
        /// status check.
        /// </summary>
        public async Task<IEnumerable<ChequeShOperationBusiness>> GetAllAsync(ChequeShOperationFilter filter, CancellationToken token, string tranName)
        {
            var dbcontext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            IQueryable<ChequeShOperation> query = null;
            try
            {
                query = dbcontext.ChequeShOperation;

                if (filter != null)
                {
                    // Guid.Empty counts as "not set", the same as null, so it never matches rows
                    // that have an empty ChequeGuid.
                    if (filter.ChequeGuid.HasValue && filter.ChequeGuid != Guid.Empty)
                        query = query?.Where(q => q.ChequeGuid == filter.ChequeGuid);

                    // LastStatus is compared with NewState, the state that an operation moved the
                    // cheque into.
                    if (filter.LastStatus != null)
                        query = query?.Where(q => q.NewState == filter.LastStatus);

                    // Both date bounds are inclusive on DateM; used together they give a closed
                    // range.
                    if (filter.DateFrom != null)
                        query = query?.Where(q => q.DateM >= filter.DateFrom);

                    if (filter.DateTo != null)
                        query = query?.Where(q => q.DateM <= filter.DateTo);

                    // A null StatusId makes the lifted comparison false, so null, zero and
                    // negative values all leave status unfiltered.
                    if (filter?.StatusId > 0)
                        query = query?.Where(q => q.StatusId == filter.StatusId.Value);

                }
                // ToList runs the composed query synchronously; the rows are then converted to
                // business objects through the list mapper, using this repository's ContextGuid.
                var ret = query != null ? query.ToList() : null;
                var ret2 = await MapFromDatabase.MapListAsync(ContextGuid, ret, null, tranName, token).ConfigureAwait(false);
                return ret2;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // These two messages are rethrown as a plain cancellation without being logged, so
                // callers handle them the same way as a cancelled token.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // A context fetched for a named transaction belongs to that transaction and must
                // stay open for its later calls; only a context used without a name is disposed
                // here.
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Loads the row by primary key, sets SanadNo on it and passes it to AddOrUpdateAsync,
        /// whose result is added to ret. An unknown guid leaves item null, and the exception that
        /// follows is logged and returned in ret, not thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid, int sanadNo, CancellationToken token, string tranName)
        {
            // A write needs a transaction's context, because that context is never disposed here
            // and must be owned by a caller.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var db = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    var item = await db.ChequeShOperation.FindAsync(guid).ConfigureAwait(false);
                    item.SanadNo = sanadNo;
                    ret.AddReturnedValue(await db.AddOrUpdateAsync(item, guid).ConfigureAwait(false));
                }
                catch (ThreadAbortException)
                {
                    // Only ThreadAbortException is rethrown; an OperationCanceledException is
                    // logged and returned in ret like any other failure.
                    throw;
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
        /// Marks every operation of the given cheque for deletion on the transaction's context. The
        /// line variable records the last step reached, for the log tag: if GetContextAsync throws,
        /// the log reads "#Line_0"; if Any fails, it reads "#Line_2".
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveByChequeGuidAsync(Guid chequeGuid, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("TranName");
            }
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                var line = 0;
                try
                {
                    var dbcontext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    line = 1;
                    var query = dbcontext.Set<ChequeShOperation>().Where(p => p.ChequeGuid == chequeGuid);
                    line = 2;
                    // Any runs a separate query first; when no rows match, nothing is removed and
                    // ret comes back with no values.
                    if (query != null && query.Any())
                    {
                        line = 3;
                        // RemoveRange only marks the entities as Deleted in the context's change
                        // tracker; this method does not call SaveChanges.
                        dbcontext.Set<ChequeShOperation>().RemoveRange(query);
                    }
                }
                catch (Exception ex)
                {
                    // Every exception, cancellation included, is logged with the step tag and
                    // returned in ret rather than thrown.
                    WebErrorLog.Instance.StartLog(ex, $"#Line_{line}");
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Maps the business object to a row and upserts it with its Guid as the key. Unlike
        /// SetSanadNoAsync and RemoveByChequeGuidAsync, a failure is logged and rethrown, so a ret
        /// holding an exception never reaches the caller.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(ChequeShOperationBusiness item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("TranName");
            }
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var dbcontext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    // Mapping runs before the Guid check; a null item maps to null, and then
                    // reading item.Guid throws, which is logged and rethrown.
                    var dbitem = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                    // An empty Guid would give a row with no usable key, so the save stops here
                    // before anything is written.
                    if (item.Guid == Guid.Empty)
                    {
                        throw new Exception($"Guid is empty. item type:{item.GetType()}");
                    }
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(dbitem, dbitem.Guid).ConfigureAwait(false));
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                    throw;
                }
                return ret;
            }
        }

        /// <summary>
        /// Builds one report row per operation of the cheque, filling names, number and price from
        /// the related Cashier and Cheque entities. When no operation matches, the result is null
        /// rather than an empty list.
        /// </summary>
        public async Task<IEnumerable<ChequeShOperationReportBusiness>> GetAllReportAsync(Guid chequeGuid, CancellationToken token, string tranName)
        {
            var dbcontext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var db = dbcontext.ChequeShOperation;

                var query = db.Where(q => q.ChequeGuid == chequeGuid);
                // Any and Select each run their own query. TafsilName comes from
                // Cheque.DebitA2reTafsil.Name when Cheque.Aval2re is true; otherwise it comes from
                // Cheque.PardakhtItem.FullName.
                var ret = query != null && query.Any() ? query.Select(q => new ChequeShOperationReportBusiness()
                {
                    CashierGuid = q.CashierGuid,
                    CashierName = q.Cashier.Name,
                    DateM = q.DateM,
                    Guid = q.Guid,
                    GuidCheque = q.ChequeGuid,
                    NewState = q.NewState,
                    Number = q.Cheque.Number,
                    OldState = q.OldState,
                    Ordinal = q.Ordinal,
                    Price = q.Cheque.Price,
                    SanadNO = q.SanadNo,
                    TafsilName = q.Cheque.Aval2re ? q.Cheque.DebitA2reTafsil.Name : q.Cheque.PardakhtItem.FullName,
                    CreditMoeinGuid = q.CreditMoeinGuid,
                    CreditTafsilGuid = q.CreditTafsilGuid,
                    DebitMoeinGuid = q.DebitMoeinGuid,
                    DebitTafsilGuid = q.DebitTafsilGuid
                }).ToList() : null;
                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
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
                // Same ownership rule as in GetAllAsync: only a context fetched without a
                // transaction name is disposed.
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// mapper to convert data from/to database
        /// </summary>
        private class mapper : IItemAsyncMapper<ChequeShOperationBusiness, ChequeShOperation>, IItemAsyncMapper<ChequeShOperation, ChequeShOperationBusiness>
        {
            /// <summary>
            /// Converts a business object to a database row. A null source gives a null result, and
            /// a destination passed in is overwritten in place rather than replaced. Every copied
            /// field comes straight from the source except DateUtc, which is computed.
            /// </summary>
            public Task<ChequeShOperation> MapAsync(string contextGuid, ChequeShOperationBusiness source, ChequeShOperation destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new ChequeShOperation();
                    }

                    destination.DateM = source.DateM;
                    destination.CashierGuid = source.CashierGuid;
                    destination.SanadSt = source.SanadSt;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.CreditMoeinGuid = source.CreditMoeinGuid;
                    destination.CreditTafsilGuid = source.CreditTafsilGuid;
                    destination.DebitMoeinGuid = source.DebitMoeinGuid;
                    destination.DebitTafsilGuid = source.DebitTafsilGuid;
                    destination.Ordinal = source.Ordinal;
                    destination.OldState = source.OldState;
                    destination.NewState = source.NewState;
                    destination.SanadNo = source.SanadNo;
                    destination.ChequeGuid = source.ChequeGuid;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.StatusId = source.StatusId;
                    // DateUtc is recomputed from DateM, and the business object's own DateUtc is
                    // ignored. ToUniversalTime leaves a Utc-kind value unchanged and treats Local
                    // or Unspecified values as local time; for example, 10:00 local at an offset
                    // of +03:30 is stored as 06:30 UTC.
                    destination.DateUtc = destination.DateM.ToUniversalTime();
                    destination.Price = source.Price;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // The same two connection messages as in the queries become a cancellation;
                    // anything else is logged and rethrown.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// Converts a database row to a business object, creating it with the given contextGuid
            /// when no destination is passed. Unlike the opposite direction, DateUtc is copied as
            /// stored, not derived from DateM.
            /// </summary>
            public Task<ChequeShOperationBusiness> MapAsync(string contextGuid, ChequeShOperation source, ChequeShOperationBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new ChequeShOperationBusiness(contextGuid);
                    }

                    destination.DateM = source.DateM;
                    destination.CashierGuid = source.CashierGuid;
                    destination.SanadSt = source.SanadSt;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.CreditMoeinGuid = source.CreditMoeinGuid;
                    destination.CreditTafsilGuid = source.CreditTafsilGuid;
                    destination.DebitMoeinGuid = source.DebitMoeinGuid;
                    destination.DebitTafsilGuid = source.DebitTafsilGuid;
                    destination.Ordinal = source.Ordinal;
                    destination.OldState = source.OldState;
                    destination.NewState = source.NewState;
                    destination.SanadNo = source.SanadNo;
                    destination.ChequeGuid = source.ChequeGuid;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.StatusId = source.StatusId;
                    destination.DateUtc = source.DateUtc;
                    destination.Price = source.Price;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// The list conversion is handed to MapperUtilities with this mapper as the per-item
            /// converter, so each element goes through the matching MapAsync overload above.
            /// </summary>
            public Task<List<ChequeShOperation>> MapListAsync(string contextGuid, IEnumerable<ChequeShOperationBusiness> source, List<ChequeShOperation> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, (short)20);
            }

            /// <summary>
            /// Used by GetAllAsync to turn the queried rows into business objects; each row is
            /// handled by the database-to-business MapAsync above.
            /// </summary>
            public Task<List<ChequeShOperationBusiness>> MapListAsync(string contextGuid, IEnumerable<ChequeShOperation> source, List<ChequeShOperationBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, (short)20);
            }
        }
    }
}
