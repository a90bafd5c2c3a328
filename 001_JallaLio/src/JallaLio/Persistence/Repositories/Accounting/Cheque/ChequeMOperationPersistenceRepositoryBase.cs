/*
 * Reads and writes cheque operation rows for the accounting model, turning them to and from
 * ChequeMOperationBusiness objects through one nested mapper that serves both directions. Each
 * data method gets its Acc_ModelContext from dbContext.GetContextAsync(tranName). Read methods
 * accept an empty tranName, in which case they own the context and dispose it in finally;
 * otherwise the context stays open for the named transaction. Write methods stage changes on that
 * transaction's context and report failures through ReturnedSaveFuncInfo. Ordinal helpers
 * (GetNextOrdinalAsync, IncreaseOrinalAsync, UpdateDataBaseOperationsAsync) keep the per-cheque
 * sequence of operations in order.
 */
using JallaLio.Entities.Accounting.Cheque;
using JallaLio.Entities.Details;
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Accounting.Cheque;
using EntityCache.Business.Accounting.Cheque;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using PacketParser.Mapping;
using EntityCache.Core.Repository.Accounting.Cheque;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting.Cheque {
    internal abstract partial class ChequeMOperationPersistenceRepositoryBase :
        PersistenceSyncRepository<EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness, ChequeMOperation>,
        EntityCache.Core.Repository.Accounting.Cheque.IChequeMOperationRepository,
        PacketParser.Entities.Interfaces.IEditableDelivery {

        /// <summary>
        /// All context access goes through the ContextHolder passed to the base class, which this
        /// class later reaches as dbContext.
        /// </summary>
        internal ChequeMOperationPersistenceRepositoryBase(ContextHolder db) : base(db) {

        }

        /// <summary>
        /// Both flags are true for this entity; the mapper copies StatusId and Modified in both
        /// directions to match them.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// Set once by Dispose so that repeated Dispose calls return early instead of disposing the
        /// base twice.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// One mapper instance implements both mapping directions, so MapFromDatabase and
        /// MapToDatabase below return the same object.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// Can be called more than once. After the first call Mapper is null, so MapFromDatabase
        /// and MapToDatabase return null from then on.
        /// </summary>
        public override void Dispose() {
            try {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            } catch (Exception ex) {
                // Errors during disposal are logged and swallowed, so Dispose itself never throws.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        public override PacketParser.Mapping.IItemAsyncMapper<ChequeMOperation, EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness> MapFromDatabase => Mapper;

        public override PacketParser.Mapping.IItemAsyncMapper<EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness, ChequeMOperation> MapToDatabase => Mapper;

        /// <summary>
        /// Returns one more than the highest Ordinal among the cheque's operations, or 1 if the
        /// cheque has none. Example: existing ordinals 1, 2 and 5 give 6, since the maximum is used
        /// rather than the count.
        /// </summary>
        public async Task<short> GetNextOrdinalAsync(Guid chequeGuid, CancellationToken token, String tranName) {
            // With an empty tranName this context belongs to this call alone and is disposed in
            // finally; with a name it belongs to that transaction and is left open.
            var dbcontext = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false) as JallaLio.Model.Acc_ModelContext;
            try {
                var query = dbcontext.ChequeMOperation.Where(q => q.GuidCheque == chequeGuid);
                // The Any check runs its own query first, so that Max is never run over an empty
                // set, which would throw for a non-nullable column.
                if (query == null || !query.Any()) {
                    return 1;
                }
                return (short)(query.Max(q => q.Ordinal) + 1);
            } catch (OperationCanceledException) {
                throw;
            } catch (Exception ex) {
                // These two message texts are turned into OperationCanceledException so that
                // callers see a cancellation rather than a logged error. Any other exception is
                // logged and rethrown unchanged.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed.")) {
                    throw new OperationCanceledException();
                }
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                throw;
            } finally {
                if (String.IsNullOrEmpty(tranName)) {
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }


        /// <summary>
        /// Builds one query from whichever filter fields are set, joined by AND; a null filter
        /// returns every operation row. The matching entities are then mapped to business objects.
        /// </summary>
        public async Task<IEnumerable<EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness>> GetAllAsync(ChequeMOperationFilter filter, CancellationToken token, String tranName) {
            var dbcontext = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext;
            try {
                var query = dbcontext.ChequeMOperation as IQueryable<ChequeMOperation>;
                if (filter != null) {
                    // A null or empty ChequeGuid adds no condition, so it matches operations of
                    // every cheque.
                    if (filter.ChequeGuid != null && filter.ChequeGuid != Guid.Empty) {
                        query = query?.Where(q => q.GuidCheque == filter.ChequeGuid);
                    }
                    if (filter.LastStatus != null) {
                        // LastStatus is compared with NewState, so the filter keeps operations
                        // whose resulting state equals it.
                        query = query?.Where(q => q.NewState == filter.LastStatus);
                    }
                    // SanadNO and StatusId count only when positive, so 0 or a negative value
                    // means no condition on that field.
                    if (filter.SanadNO > 0) {
                        query = query?.Where(q => q.SanadNO == filter.SanadNO);
                    }
                    if (filter.AsGuid != null && filter.AsGuid != Guid.Empty) {
                        query = query?.Where(q => q.AsGuid == filter.AsGuid);
                    }

                    if (filter.AsType != null) {
                        query = query?.Where(q => q.AsType == filter.AsType);
                    }

                    // Both date bounds are inclusive. Example: DateFrom and DateTo both set to the
                    // same instant keep only operations whose DateM is exactly that instant.
                    if (filter.DateFrom != null) {
                        query = query?.Where(q => q.DateM >= filter.DateFrom);
                    }

                    if (filter.DateTo != null) {
                        query = query?.Where(q => q.DateM <= filter.DateTo);
                    }
                    if (filter?.StatusId > 0) {
                        query = query?.Where(q => q.StatusId == filter.StatusId);
                    }
                }

                // The query runs against the database here, honoring token; the conditions above
                // were only composed, not executed.
                var res = await query.ToListAsync(token).ConfigureAwait(false);
                // The mapper gets a null destination list, so the mapped results go into a list
                // created during mapping.
                var m = await MapFromDatabase.MapListAsync(ContextGuid, res, null, tranName, token).ConfigureAwait(false);
                return m;
            } catch (OperationCanceledException) {
                throw;
            } catch (Exception ex) {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed.")) {
                    throw new OperationCanceledException();
                }
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                throw;
            } finally {
                if (string.IsNullOrEmpty(tranName)) {
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }

        }

        /// <summary>
        /// Sets the voucher number on one operation found by primary key and stages the change on
        /// the transaction's context. tranName is required because the write must join an existing
        /// transaction.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid, int sanadNo, CancellationToken token, String tranName) {
            if (String.IsNullOrEmpty(tranName)) {
                throw new ArgumentNullException("tranName");
            }
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try {
                var con = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var dbcontext = con as JallaLio.Model.Acc_ModelContext;
                // FindAsync returns null when no row has this guid; the NullReferenceException on
                // the next line is then logged and returned in ret instead of being thrown.
                var op = await dbcontext.ChequeMOperation.FindAsync(guid).ConfigureAwait(false);
                op.SanadNO = sanadNo;
                // AddOrUpdateAsync is keyed by the same guid, so the existing row is updated
                // rather than a new one inserted.
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(op, guid).ConfigureAwait(false));
            } catch (System.Threading.ThreadAbortException) {
                throw;
            } catch (Exception ex) {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }


        /// <summary>
        /// Marks every operation of the cheque for deletion on the transaction's context. This
        /// method issues no save itself, so the rows are removed only when that context is saved.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveByChequeGuidAsync(Guid chequeGuid, CancellationToken token, String tranName) {
            if (String.IsNullOrEmpty(tranName)) {
                throw new ArgumentNullException("TranName");
            }
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            // Records the last step reached; the catch block logs it as "#Line_n", so 0 means the
            // context was never obtained and 3 means RemoveRange failed.
            int line = 0;
            try {
                var con = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var dbcontext = con as JallaLio.Model.Acc_ModelContext;
                line = 1;
                var ops = dbcontext.Set<ChequeMOperation>().Where(p => p.GuidCheque == chequeGuid);
                line = 2;
                // Any runs a separate query before RemoveRange, which enumerates ops again to load
                // the rows it removes.
                if (ops != null && ops.Any()) {
                    line = 3;
                    dbcontext.Set<ChequeMOperation>().RemoveRange(ops);
                }
            } catch (Exception ex) {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, $"#Line_{line}");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Projects each of the cheque's operations into a report row joined with its cashier and
        /// cheque. Returns null, not an empty list, when the cheque has no operations.
        /// </summary>
        public async Task<IEnumerable<ChequeMOperationReportBusiness>> GetAllReportAsync(Guid chequeGuid, CancellationToken token, String tranName) {
            var dbcontext = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext;
            try {
                var query = dbcontext.ChequeMOperation.Where(q => q.GuidCheque == chequeGuid);
                if (query != null && query.Any()) {
                    // The projection becomes a single SQL query, so the navigation properties are
                    // read as joins and need no eager loading.
                    var m = query.Select(q => new ChequeMOperationReportBusiness() {
                        CashierGuid = q.CashierGuid,
                        CashierName = q.Cashier.Name,
                        DateM = q.DateM,
                        Guid = q.Guid,
                        GuidCheque = q.GuidCheque,
                        NewState = q.NewState,
                        Number = q.Cheque.Number,
                        OldState = q.OldState,
                        Ordinal = q.Ordinal,
                        Price = q.Cheque.Price,
                        SanadNO = q.SanadNO,
                        TafsilName = q.Cheque.Aval2re != null ? q.Cheque.A2re_TafsilItem.Name : q.Cheque.ReceptionItem.FullName,
                        CreditMoeinGuid = q.CreditMoeinGuid,
                        CreditTafsilGuid = q.CreditTafsilGuid,
                        DebitMoeinGuid = q.DebitMoeinGuid,
                        DebitTafsilGuid = q.DebitTafsilGuid,
                    }).ToList();
                    return m;
                }
            } catch (OperationCanceledException) {
                throw;
            } catch (Exception ex) {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed.")) {
                    throw new OperationCanceledException();
                }
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                throw;
            } finally {
                if (string.IsNullOrEmpty(tranName)) {
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
            // Reached only when the Any check found no rows; the finally block has already
            // disposed a context this call owned.
            return null;
        }

        /// <summary>
        /// Adds 1 to the Ordinal of every operation of the cheque at or above orinal. Example:
        /// ordinals 1, 2 and 3 with orinal 2 become 1, 3 and 4, which frees 2 for a new operation.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> IncreaseOrinalAsync(Guid chequeGuid, short orinal, CancellationToken token, String tranName) {
            var res = new ReturnedSaveFuncInfo();
            try {
                // Unlike the other write methods, this one does not reject an empty tranName. With
                // an empty name the context is not disposed here, and the staged update is not
                // saved by this method.
                var dbcon = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var dbcontext = dbcon as Acc_ModelContext;
                // The rows are loaded into memory and changed one by one rather than by a bulk SQL
                // update.
                var q = await dbcontext.ChequeMOperation.Where(q => q.GuidCheque == chequeGuid && q.Ordinal >= orinal).ToListAsync(token).ConfigureAwait(false);
                if (q == null || !q.Any()) {
                    return res;
                }
                foreach (var op in q) {
                    op.Ordinal += 1;
                }
                // UpdateRange marks the loaded rows as modified; the write happens only when the
                // context is saved.
                dbcontext.UpdateRange(q);
            } catch (Exception ex) {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Each tuple holds an operation guid and the ordinal to give it. Example: (g1, 3) and (g2,
        /// 1) set those two rows to 3 and 1.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateDataBaseOperationsAsync(List<Tuple<Guid, short>> tuples, CancellationToken token, String tranName) {
            var res = new ReturnedSaveFuncInfo();
            try {
                // A null or empty list returns an empty result without opening a context.
                if (tuples?.Any() != true) {
                    return res;
                }
                var dbcon = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var dbcontext = dbcon as Acc_ModelContext;
                foreach (var tp in tuples) {
                    var f = await dbcontext.ChequeMOperation.FindAsync(tp.Item1).ConfigureAwait(false);
                    // A guid with no matching row is skipped silently, so the result does not show
                    // which tuples were applied.
                    if (f != null) {
                        f.Ordinal = tp.Item2;
                        dbcontext.Update(f);
                    }
                }
            } catch (Exception ex) {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Derived classes supply this query over two cheque guids.
        /// </summary>
        public abstract Task<List<MoghayeratChequeAvalDoreModel>> GetAllAvalDoreMoghyerat(Guid chequeMojodGuid, Guid chequeVagozarGuid, CancellationToken token, String tranName);

        /// <summary>
        /// Derived classes supply this query for the given date.
        /// </summary>
        public abstract Task<List<ChequeMInstantModel>> GetAllChequeMInstantAsync(DateTime dateM, CancellationToken token, String tranName);

        /// <summary>
        /// Maps the business object to an entity and inserts or updates it by Guid within the named
        /// transaction. A missing tranName throws before any work is done.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness item, CancellationToken token, String tranName) {
            if (String.IsNullOrEmpty(tranName)) {
                throw new ArgumentNullException("TranName");
            }
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try {
                var con = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var dbcontext = con as JallaLio.Model.Acc_ModelContext;
                ChequeMOperation ent = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                // This check runs after mapping, but the mapper copies Guid as it is, so an empty
                // business Guid is rejected before anything is written.
                if (item.Guid == Guid.Empty) {
                    throw new Exception($"Guid is empty. item type:{item.GetType()}");
                }
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(ent, ent.Guid).ConfigureAwait(false));
            } catch (OperationCanceledException) {
                throw;
            } catch (Exception ex) {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
                // The error is added to ret and then rethrown, so callers see the exception and
                // this ret is never returned on failure.
                throw;
            }
            return ret;
        }


        /// <summary>
        /// Copies the same set of fields in each direction, except DateUtc, which is computed one
        /// way and copied the other way.
        /// </summary>
        private class mapper :
            IItemAsyncMapper<EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness, JallaLio.Entities.Accounting.Cheque.ChequeMOperation>,
            IItemAsyncMapper<JallaLio.Entities.Accounting.Cheque.ChequeMOperation, EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness> {

            /// <summary>
            /// Maps a business object onto an entity. The caller may pass an existing entity to
            /// overwrite; a null source gives null.
            /// </summary>
            public Task<JallaLio.Entities.Accounting.Cheque.ChequeMOperation> MapAsync(String contextGuid, EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness source, JallaLio.Entities.Accounting.Cheque.ChequeMOperation destination = null, String tranName = "", System.Threading.CancellationToken token = default(System.Threading.CancellationToken)) {
                try {
                    if (source == null) {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // With no destination a new entity is created; otherwise only the fields
                    // listed below are overwritten, and any others keep their values.
                    if (destination == null)
                        destination = new ChequeMOperation();

                    destination.GuidCheque = source.GuidCheque;
                    destination.DateM = source.DateM;
                    destination.CashierGuid = source.CashierGuid;
                    destination.SanadNO = source.SanadNO;
                    destination.SanadSt = source.SanadSt;
                    
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateSabt = source.DateSabt;
                    destination.CreditMoeinGuid = source.CreditMoeinGuid;
                    destination.CreditTafsilGuid = source.CreditTafsilGuid;
                    destination.Avale2re_Transfer = source.Avale2re_Transfer;
                    destination.DebitMoeinGuid = source.DebitMoeinGuid;
                    destination.DebitTafsilGuid = source.DebitTafsilGuid;
                    destination.Ordinal = source.Ordinal;
                    destination.OldState = source.OldState;
                    destination.NewState = source.NewState;
                    destination.IsCreditTafsilAffective = source.IsCreditTafsilAffective;
                    destination.IsDebitTafsilAffective = source.IsDebitTafsilAffective;
                    destination.Description = source.Description;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.AsType = source.AsType;
                    destination.AsGuid = source.AsGuid;
                    destination.IsSanadAffective = source.IsSanadAffective;
                    destination.StatusId = source.StatusId;
                    // DateUtc is derived from DateM, not copied from the source. ToUniversalTime
                    // converts Local and Unspecified values from the machine's time zone and
                    // leaves Utc values as they are. Example: 10:00 local at UTC+3:30 gives 06:30.
                    destination.DateUtc = (DateTime?)destination.DateM.ToUniversalTime();
                    destination.Price = source.Price;


                    return Task.FromResult(destination);
                } catch (OperationCanceledException) {
                    throw;
                } catch (Exception ex) {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed.")) {
                        throw new OperationCanceledException();
                    }
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// Maps an entity onto a business object; a newly created business object gets
            /// contextGuid through its constructor.
            /// </summary>
            public Task<EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness> MapAsync(String contextGuid, JallaLio.Entities.Accounting.Cheque.ChequeMOperation source, EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness destination = null, String tranName = "", System.Threading.CancellationToken token = default(System.Threading.CancellationToken)) {
                try {
                    if (source == null) {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness(contextGuid);

                    destination.GuidCheque = source.GuidCheque;
                    destination.DateM = source.DateM;
                    destination.CashierGuid = source.CashierGuid;
                    destination.SanadNO = source.SanadNO;
                    destination.SanadSt = source.SanadSt;
                  
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateSabt = source.DateSabt;
                    destination.CreditMoeinGuid = source.CreditMoeinGuid;
                    destination.CreditTafsilGuid = source.CreditTafsilGuid;
                    destination.Avale2re_Transfer = source.Avale2re_Transfer;
                    destination.DebitMoeinGuid = source.DebitMoeinGuid;
                    destination.DebitTafsilGuid = source.DebitTafsilGuid;
                    destination.Ordinal = source.Ordinal;
                    destination.OldState = source.OldState;
                    destination.NewState = source.NewState;
                    destination.IsCreditTafsilAffective = source.IsCreditTafsilAffective;
                    destination.IsDebitTafsilAffective = source.IsDebitTafsilAffective;
                    destination.Description = source.Description;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.AsType = source.AsType;
                    destination.AsGuid = source.AsGuid;
                    destination.IsSanadAffective = source.IsSanadAffective;
                    destination.StatusId = source.StatusId;
                    // In this direction DateUtc is taken as stored rather than recomputed from
                    // DateM.
                    destination.DateUtc = source.DateUtc;
                    destination.Price = source.Price;
                    return Task.FromResult(destination);
                } catch (OperationCanceledException) {
                    throw;
                } catch (Exception ex) {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed.")) {
                        throw new OperationCanceledException();
                    }
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            /// <summary>
            /// Hands the business list and this mapper to MapperUtilities.MapListAsync; 20 is
            /// passed as it stands and token is not forwarded.
            /// </summary>
            public Task<List<JallaLio.Entities.Accounting.Cheque.ChequeMOperation>> MapListAsync(String contextGuid, IEnumerable<EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness> source, List<JallaLio.Entities.Accounting.Cheque.ChequeMOperation> destination = null, String tranName = "", CancellationToken token = default(CancellationToken)) {
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            /// <summary>
            /// The entity-to-business list mapping used by GetAllAsync, delegated to the same
            /// utility with the same arguments.
            /// </summary>
            public Task<List<EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness>> MapListAsync(String contextGuid, IEnumerable<JallaLio.Entities.Accounting.Cheque.ChequeMOperation> source, List<EntityCache.Business.Accounting.Cheque.ChequeMOperationBusiness> destination = null, String tranName = "", CancellationToken token = default(CancellationToken)) {
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
