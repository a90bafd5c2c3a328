/*
 * Reads and writes cheque operation records through an Entity Framework Core context of type
 * Acc_ModelContext. A nested mapper copies the same fields in both directions between the stored
 * entity and the business object, and the repository exposes it through the three mapper
 * properties it overrides. Every method gets its context from dbContext.GetContextAsync by
 * transaction name. The three query methods dispose that context only when no transaction name is
 * given, and they log and rethrow errors. The write methods log errors and return them inside
 * ReturnedSaveFuncInfo instead of throwing.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Accounting.Cheque;
using JallaLio.Entities.Details;
using JallaLio.Model;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Core.Repository.Accounting.Cheque;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using PacketParser.Mapping;
using PacketParser.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
namespace JallaLio.Persistence.Repositories.Accounting.Cheque
{
    /// <summary>
    /// Subclasses must supply the two abstract queries. Filtering, ordinal handling, removal and
    /// saving are all implemented here on top of the shared dbContext holder passed to the
    /// constructor.
    /// </summary>
    internal abstract class ChequeMOperationPersistenceRepositoryBase : PersistenceSyncRepository<ChequeMOperationBusiness, ChequeMOperation>, IChequeMOperationRepository, IEditableDelivery
    {
        #region IEditableDelivery Members

        public abstract Task<List<MoghayeratChequeAvalDoreModel>> GetAllAvalDoreMoghyerat(Guid chequeMojodGuid, Guid chequeVagozarGuid, CancellationToken token, string tranName);
        public abstract Task<List<ChequeMInstantModel>?> GetAllChequeMInstantAsync(DateTime dateM, CancellationToken token, string tranName);

        #endregion

        /// <summary>
        /// Both overrides are fixed to true, and the mapper copies StatusId and Modified so those
        /// values survive a load and save round trip.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// Set by Dispose, so a second Dispose call returns at once.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// The mapper holds no state, and both directions copy the same 29 properties. A field
        /// added to one direction must also be added to the other, or it is lost when a record is
        /// loaded and saved again.
        /// </summary>
        private class mapper : IItemAsyncMapper<ChequeMOperationBusiness, ChequeMOperation>
        {
            #region IItemAsyncMapper<ChequeMOperationReportBusiness,ChequeMOperation> Members

            /// <summary>
            /// A null source returns null even when a destination was passed. Otherwise the given
            /// destination is filled in place, or a new one bound to contextGuid is created, and
            /// then returned. tranName and token are not used.
            /// </summary>
            public ChequeMOperationBusiness Map(string contextGuid, ChequeMOperation? source, ChequeMOperationBusiness? destination = null, String tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                        destination = new ChequeMOperationBusiness(contextGuid);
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
                }
                catch (Exception ex)
                {
                    // Logs with an empty message and rethrows with the original stack, so callers
                    // still see the failure.
                    Serilog.Log.Error(ex, "");
                    throw;
                }
                return destination;
            }

            /// <summary>
            /// This is the business-to-entity direction, and it finishes synchronously through
            /// Task.FromResult. A new entity gets no context id, unlike the business object created
            /// in Map.
            /// </summary>
            public Task<ChequeMOperation> MapAsync(string contextGuid, ChequeMOperationBusiness? source, ChequeMOperation destination = null, String tranName = "", CancellationToken token = default)
            {
                try
                {

                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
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
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
            /// <summary>
            /// Wraps the synchronous Map and forwards tranName but not the cancellation token.
            /// </summary>
            public Task<ChequeMOperationBusiness> MapAsync(String contextGuid, ChequeMOperation? source, ChequeMOperationBusiness? destination = null, String tranName = "", CancellationToken token = default)
            {
                return Task.FromResult(Map(contextGuid, source, destination, tranName));
            }
            /// <summary>
            /// Both list overloads hand off to the shared MapListAsync extension, with this mapper
            /// as the per-item mapper. The token is not passed along.
            /// </summary>
            public Task<List<ChequeMOperation>?> MapListAsync(string contextGuid, IEnumerable<ChequeMOperationBusiness> source, List<ChequeMOperation>? destination = null, String tranName = "", CancellationToken token = default)
                => source.MapListAsync(contextGuid: contextGuid,
                    mapperFunc: this,

                    destination: destination,
                    tranName: tranName);
            public Task<List<ChequeMOperationBusiness>?> MapListAsync(string contextGuid, IEnumerable<ChequeMOperation> source, List<ChequeMOperationBusiness>? destination = null, String tranName = "", CancellationToken token = default)
                => source.MapListAsync(contextGuid: contextGuid,
                    mapperFunc: this,

                    destination: destination,
                    tranName: tranName);
            #endregion

        }
        /// <summary>
        /// One instance serves MapFromDatabaseNoneAsync, MapFromDatabase and MapToDatabase. Dispose
        /// sets it to null, so all three return null after disposal.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        #region IItemMapper<ChequeMOperationReportBusiness,ChequeMOperation> Members

        /// <summary>
        /// The same object serves as both the synchronous and the asynchronous read mapper.
        /// </summary>
        public override IItemMapper<ChequeMOperation, ChequeMOperationBusiness> MapFromDatabaseNoneAsync => Mapper;
        public override IItemAsyncMapper<ChequeMOperation, ChequeMOperationBusiness> MapFromDatabase => Mapper;

        #endregion
 
        public override IItemAsyncMapper<ChequeMOperationBusiness, ChequeMOperation> MapToDatabase => Mapper;
        internal ChequeMOperationPersistenceRepositoryBase(ContextHolder db) : base(db)
        {
        }
        /// <summary>
        /// The flag is set before teardown, so an exception from base.Dispose is logged and
        /// swallowed, and any later call returns without doing anything.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e,"");
            }
        }
        /// <summary>
        /// Returns one more than the largest Ordinal among the cheque's operations. For example,
        /// stored ordinals 1, 2 and 5 give 6. The filtered query is run twice, once for Any and
        /// once for Max. The short cast happens in an unchecked context, so a maximum of 32767
        /// gives -32768.
        /// </summary>
        public async Task<short> GetNextOrdinalAsync(Guid chequeGuid, CancellationToken token, string tranName)
        {
            Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000, "GetNextOrdinalAsync");
            try
            {
                var all = dbcontext.ChequeMOperation
                                    .Where(q => q.GuidCheque == chequeGuid);
                // An empty result gives 1, so the first operation recorded for a cheque gets
                // Ordinal 1.
                if (all == null || !all.Any())
                    return 1;
                return (short)(all.Max(q => q.Ordinal) + 1);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
                throw;
            }
            finally
            {
                // A context opened without a transaction name belongs to this call and is disposed
                // here. A named transaction's context stays open for the other calls that share
                // it.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync("GetNextOrdinalAsync");
            }
        }

        /// <summary>
        /// Stacks optional filters onto one query, and each filter is applied only when its value
        /// is set. A null filter returns every operation. Guid filters ignore Guid.Empty, and
        /// SanadNO is used only when it is positive, so 0 matches any document number. DateFrom and
        /// DateTo are inclusive bounds on DateM.
        /// </summary>
        public async Task<IEnumerable<ChequeMOperationBusiness>> GetAllAsync(ChequeMOperationFilter? filter, CancellationToken token, String tranName)
        {
            Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000, "GetAllAsync");
            try
            {
                var all = dbcontext.ChequeMOperation
                        .AsQueryable();
                if (filter != null)
                {
                    if (filter.ChequeGuid != null && filter.ChequeGuid != Guid.Empty)
                        all = all.Where(q => q.GuidCheque == filter.ChequeGuid);
                    if (filter.LastStatus != null)
                        all = all.Where(q => q.NewState == filter.LastStatus);
                    if (filter.SanadNO > 0)
                        all = all.Where(q => q.SanadNO == filter.SanadNO);
                    if (filter.AsGuid != null && filter.AsGuid != Guid.Empty)
                        all = all.Where(q => q.AsGuid == filter.AsGuid);
                    if (filter.AsType != null)
                        all = all.Where(q => q.AsType == filter.AsType);
                    if (filter.DateFrom != null)
                        all = all.Where(q => q.DateM >= filter.DateFrom);
                    if (filter.DateTo != null)
                        all = all.Where(q => q.DateM <= filter.DateTo);
                   
                }
                // The entities are loaded into a list first, so the mapping below runs in memory
                // rather than in the query.
                var res = (await all.ToListAsync(token));
                return await MapFromDatabase.MapListAsync(ContextGuid, res, null, tranName, token: token);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync("GetAllAsync");
            }
        }


        /// <summary>
        /// A transaction name is required, so the change is made in a context shared with the
        /// caller's transaction. The record is found by key, SanadNO is set, and the record goes to
        /// AddOrUpdateAsync. If the Guid is not found, item is null and the assignment throws; that
        /// exception, like any other, is logged and returned in ret.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid, int sanadNo, CancellationToken token, string tranName)
        {
            if (String.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName");
            using JaegerMonitor performance = new JaegerMonitor("SetSanadNoAsync");
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000, "SetSanadNoAsync");
                var item = await dbcontext.ChequeMOperation.FindAsync(guid);
                item.SanadNO = sanadNo;
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(item, guid));
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }


        /// <summary>
        /// Marks every operation of the given cheque for removal in the transaction's context, and
        /// nothing is saved inside this method. If the cheque has no operations, ret comes back
        /// empty. tryCount and token are not read.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveByChequeGuidAsync(Guid chequeGuid, short tryCount, CancellationToken token, string tranName)
        {
            if (String.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("TranName");
            var ret = new ReturnedSaveFuncInfo();
            using (JaegerMonitor performance = new JaegerMonitor("RemoveByChequeGuidAsync"))
            {
                // Records the last step reached, so the logged message shows which step failed: 0
                // is getting the context, 1 is building the query, 2 is the existence check and 3
                // is RemoveRange.
                int line = 0;
                try
                {
                    Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000, "RemoveByChequeGuidAsync");
                    line = 1;
                    var items = dbcontext.Set<ChequeMOperation>().Where(p => p.GuidCheque == chequeGuid);
                    line = 2;
                    if (items != null && items.Any())
                    {
                        line = 3;
                        dbcontext.Set<ChequeMOperation>().RemoveRange(items);
                    }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, $"#Line_{line}");
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Returns null, not an empty sequence, when the cheque has no operations. Otherwise each
        /// operation is projected into a report row that pulls the cheque number and price and the
        /// cashier name through navigation properties.
        /// </summary>
        public async Task<IEnumerable<ChequeMOperationReportBusiness>> GetAllReportAsync(Guid chequeGuid, CancellationToken token, string tranName)
        {
            var dbcontext = ((Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000, "GetAllReportAsync"));
            try
            {
                var item = dbcontext.ChequeMOperation
                            .Where(q => q.GuidCheque == chequeGuid);
                if (item == null || !item.Any())
                    return null;

                // TafsilName is taken from the A2re tafsil item's Name when the cheque's Aval2re
                // flag is set, and from the reception item's FullName otherwise. The ToList call
                // runs the query, so the rows are loaded before the context can be disposed in
                // finally.
                return item.Select(q => new ChequeMOperationReportBusiness()
                {
                    GuidCheque = q.GuidCheque,
                    CashierGuid = q.CashierGuid,
                    CashierName = q.Cashier!.Name,
                    DateM = q.DateM,
                    Guid = q.Guid,
                    NewState = q.NewState,
                    Number = q.Cheque!.Number,
                    OldState = q.OldState,
                    Ordinal = q.Ordinal,
                    Price = q.Cheque.Price,
                    SanadNO = q.SanadNO,
                    TafsilName = (q.Cheque.Aval2re ? q.Cheque.A2re_TafsilItem!.Name : q.Cheque.ReceptionItem!.FullName),
                    CreditMoeinGuid = q.CreditMoeinGuid,
                    CreditTafsilGuid = q.CreditTafsilGuid,
                    DebitMoeinGuid = q.DebitMoeinGuid,
                    DebitTafsilGuid = q.DebitTafsilGuid
                })
                             .ToList();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync("GetAllReportAsync");
            }
        }

        /// <summary>
        /// update ordinal in greater allready stored
        /// </summary>
        /// <param name="chequeGuid"></param>
        /// <param name="orinal"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> IncreaseOrinalAsync(Guid chequeGuid, short orinal, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {

                Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000, "IncreaseOrinalAsync");
                // Raises by one the Ordinal of every operation of the cheque whose Ordinal is at
                // or above the given value, which frees that position. For example, ordinals 1, 2,
                // 3 with orinal 2 become 1, 3, 4, so a new operation can take position 2.
                var items = await dbcontext.ChequeMOperation
                                    .Where(q => q.GuidCheque == chequeGuid && q.Ordinal >= orinal).ToListAsync(token);
                // If no stored ordinal reaches the given value, nothing shifts and an empty result
                // is returned.
                if (items == null || !items.Any())
                    return res;
                foreach (var item in items)
                {
                    item.Ordinal++;
                }
                // Only marks the changed entities as modified. They are written when the owner of
                // the transaction's context saves.
                dbcontext.UpdateRange(items);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Each tuple pairs an operation Guid (Item1) with its new Ordinal (Item2). A null or empty
        /// list returns before any context is requested.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateDataBaseOperationsAsync(List<Tuple<Guid, short>>? tuples, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (tuples == null || !tuples.Any())
                    return res;
                Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000, "UpdateDataBaseOperationsAsync");
                foreach (var item in tuples)
                {
                    // FindAsync can return an entity the context already tracks. Guids that match
                    // no record are skipped without any error.
                    var opr = await dbcontext.ChequeMOperation.FindAsync(item.Item1);
                    if (opr != null)
                    {
                        opr.Ordinal = item.Item2;
                        // Marked as modified only; this method does not save it.
                        dbcontext.Update(opr);
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// A transaction name is required. The business item is mapped into a new entity and passed
        /// to AddOrUpdateAsync, keyed by its Guid. Any failure, including an empty Guid, is logged
        /// and returned in ret rather than thrown.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(ChequeMOperationBusiness item, short tryCount, CancellationToken token, string tranName)
        {

            if (String.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("TranName");
            using JaegerMonitor performance = new JaegerMonitor("SaveAsync");
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                
                Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000, "SaveAsync");
                // Mapping happens before the Guid check. The mapper copies Guid as it is, so
                // item.Guid and in_dtb.Guid are equal when the key is checked and used.
                var in_dtb = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName: tranName,token:token);
                // An empty Guid would be a key shared by every unset record, so it is rejected
                // before anything reaches the context.
                if (item.Guid == Guid.Empty)
                    throw new Exception($"Guid is empty. item type:{item.GetType()}");
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(in_dtb, in_dtb.Guid));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex,"");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

    }

}
