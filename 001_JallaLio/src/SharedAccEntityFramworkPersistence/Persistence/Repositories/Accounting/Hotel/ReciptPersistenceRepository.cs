/*
 * Persists hotel receipts: it converts between the ReciptBusiness model and the Recipt database
 * entity, and it reads and writes receipts through an Acc_ModelContext obtained from the shared
 * ContextHolder. GetAsync loads one receipt by key and attaches its customer rows from
 * CustomerReciptPersistenceRepository. SaveAsync upserts the receipt header, then deletes and
 * rewrites its detail rows through ReciptDetalPersistenceRepository, all on the same named
 * transaction. GetNextNumberRecipt and the filtered GetAllAsync read without changing data. In
 * every reader the context is disposed only when no transaction name is given; otherwise the
 * transaction owns the context's lifetime.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Business.Accounting.Hotel.ReportsT;
using EntityCache.Core.Repository.Accounting.Hotel;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.Hotel;
using PacketParser.Mapping;
using Serilog;
using JallaLio;
using JallaLio.Persistence;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;
using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using JallaLio.Model;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities.MetaData.Hotel;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel
{
    /// <summary>
    /// Repository for Recipt rows, exposed through IReceptRepository and built on the generic
    /// PersistenceRepository base.
    /// </summary>
    class ReciptPersistenceRepository : PersistenceRepository<ReciptBusiness, Recipt>, IReceptRepository
    {
        /// <summary>
        /// Only asynchronous mapping is provided, so the synchronous mapper accessor throws
        /// NotImplementedException.
        /// </summary>
        public override IItemMapper<Recipt, ReciptBusiness> MapFromDatabaseNoneAsync { get { throw new NotImplementedException(); } }
        /// <summary>
        /// Both mapping directions return the same nested mapper instance, which implements both
        /// interfaces.
        /// </summary>
        public override IItemAsyncMapper<Recipt, ReciptBusiness> MapFromDatabase { get { return Mapper; } }
        public override IItemAsyncMapper<ReciptBusiness, Recipt> MapToDatabase { get { return Mapper; } }

        /// <summary>
        /// These overrides declare that the entity carries Status and Modified columns, and the
        /// mapper copies both in each direction.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        private ReciptPersistenceRepository.mapper Mapper { get; set; } = new ReciptPersistenceRepository.mapper();
        ReciptDetalPersistenceRepository _detRepo = null;
        CustomerReciptPersistenceRepository _customerRepo = null;

        /// <summary>
        /// The detail and customer repositories are built on the same ContextHolder, so a given
        /// tranName reaches the same transaction in each of them. If construction fails, the error
        /// is only logged and the affected repository field stays null.
        /// </summary>
        public ReciptPersistenceRepository(ContextHolder db) : base(db)
        {
            try
            {
                this._detRepo = new ReciptDetalPersistenceRepository(db);
                this._customerRepo = new CustomerReciptPersistenceRepository(db);
                this._detRepo = new ReciptDetalPersistenceRepository(db);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public override void Dispose()
        {
            try
            {
                // The mapper and the detail repository are cleared before the base disposal. Any
                // failure is logged and rethrown.
                this.Mapper = null;
                this._detRepo = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

        }

        /// <summary>
        /// Returns null when no row has this key. Otherwise it returns the mapped receipt with its
        /// customer rows added.
        /// </summary>
        public override async Task<ReciptBusiness> GetAsync(Guid guid, string tranName)
        {
            #region Access Database
            // With an empty tranName the context is private to this call and is disposed in the
            // finally block. With a named transaction it stays open for the caller.
            var db = (Acc_ModelContext)(await this.dbContext.GetContextAsync(tranName));
            try
            {
                try
                {
                    #region Main Core

                    // FindAsync looks up the receipt by primary key and may return an entity
                    // already tracked by this context.
                    Recipt recipt = await db.Recipt.FindAsync(guid);
                    if (recipt == null)
                    {
                        return null;
                    }
                    ReciptBusiness mappedData = await this.MapFromDatabase.MapAsync(this.ContextGuid, recipt, null, tranName);

                    // Customer rows are loaded by the receipt key and added only when the list is
                    // non-empty.
                    var customerList = await _customerRepo.GetAllAsync(guid, tranName);
                    if (customerList?.Any() == true)
                        await mappedData.AddRangeToCustomerListAsync(customerList, true);
                    return mappedData;
                    #endregion
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
            #endregion
        }

        /// <summary>
        /// The save needs a named transaction, because the header and detail steps must share one
        /// context. Exceptions are logged and recorded in the returned info rather than thrown;
        /// tryCount is not read here.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(ReciptBusiness recipt, short tryCount, string tranName)
        {
            #region Parameter Check
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            ReturnedSaveFuncInfo returnInfo = new ReturnedSaveFuncInfo();
            #endregion
            #region Access Database
            using (new JaegerMonitor(nameof(SaveAsync)))
            {
                try
                {
                    var db = (Acc_ModelContext)(await this.dbContext.GetContextAsync(tranName));

                    #region Main Core
                    // A new receipt gets its key before mapping, so the header and its detail rows
                    // carry the same Guid.
                    if (recipt.Guid == Guid.Empty)
                        recipt.Guid = Guid.NewGuid();
                    Recipt dbRecipt = await this.MapToDatabase.MapAsync(this.ContextGuid, recipt);
                    #region تبدیل بیزینس به دیتابیس 
                    // mainFuncInfo, delFuncInfo and detFuncInfo all reference the same returnInfo
                    // object, so results from every step collect in one place.
                    ReturnedSaveFuncInfo mainFuncInfo = returnInfo;
                    mainFuncInfo.AddReturnedValue((await db.AddOrUpdateAsync(dbRecipt, new object[] { dbRecipt.Guid })), ReturnedState.ResultHasValue);
                    // Only a failed header upsert stops the sequence early. Errors from the detail
                    // steps stay in returnInfo and are returned at the end.
                    if (returnInfo.HasError)
                        return returnInfo;
                    #endregion

                    #region پاک کردن هزینه های قبلی
                    ReturnedSaveFuncInfo delFuncInfo = returnInfo;
                    // Every existing detail row for this receipt is removed first, so the next
                    // step replaces the details entirely rather than merging them.
                    delFuncInfo.AddReturnedValue((await this._detRepo.RemoveAsync(recipt.Guid, 0, tranName)), ReturnedState.ResultHasValue);
                    #endregion

                    #region جایگزینی هزینه های جدید
                    ReturnedSaveFuncInfo detFuncInfo = returnInfo;
                    // The new detail list is written under the receipt's key on the same
                    // transaction.
                    detFuncInfo.AddReturnedValue((await this._detRepo.SaveAsync(recipt?.ReciptDetalList.ToList(), recipt.Guid, 0, tranName)), ReturnedState.ResultHasValue);
                    #endregion
                    #endregion
                }
                catch (System.Threading.ThreadAbortException)
                {
                    // ThreadAbortException is rethrown without being logged or recorded.
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    returnInfo.AddReturnedValue(ex);
                }
            }
            #endregion
            return returnInfo;
        }
        /// <summary>
        /// Returns one more than the highest stored Number. For example, if the highest is 41 the
        /// result is 42, and an empty table gives 1.
        /// </summary>
        public async Task<int> GetNextNumberRecipt(string tranName)
        {
            #region Access Database
            var db = (Acc_ModelContext)(await this.dbContext.GetContextAsync(tranName));
            using (new JaegerMonitor(nameof(GetNextNumberRecipt)))
            {
                try
                {
                    try
                    {
                        // Sorting descending and taking a single row fetches only the current
                        // maximum.
                        Recipt recipt = await db.Recipt.OrderByDescending(x => x.Number).Take(1).SingleOrDefaultAsync();
                        return (recipt?.Number ?? 0) + 1;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                        throw;
                    }
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await db.DisposeAsync();
                }
            }
            #endregion
        }

        /// <summary>
        /// Builds a report row per receipt. A null filter returns every receipt, and the method
        /// returns null, not an empty list, when nothing matches.
        /// </summary>
        public async Task<IEnumerable<ReceptReportBusiness>> GetAllAsync(ReceptFilter filter, string tranName)
        {
            #region Access Database
            var db = (Acc_ModelContext)(await this.dbContext.GetContextAsync(tranName));
            using (new JaegerMonitor(nameof(GetAllAsync)))
            {
                try
                {
                    try
                    {

                        // The query is composed step by step and runs only at Any and ToListAsync.
                        IQueryable<Recipt> reciptQ = db.Recipt;
                        #region Apply Filter
                        if (filter != null)
                        {
                            // Both date bounds are inclusive. For example, DateFrom and DateTo on
                            // the same value match only receipts with exactly that DateM.
                            if (filter.DateFrom.HasValue)
                                reciptQ = reciptQ?.Where(q => q.DateM >= filter.DateFrom);
                            if (filter.DateTo.HasValue)
                                reciptQ = reciptQ?.Where(q => q.DateM <= filter.DateTo);
                            if (filter.CustomerGuid.HasValue)
                                reciptQ = reciptQ?.Where(q => q.CustomerGuid == filter.CustomerGuid);
                        }
                        #endregion

                        // This runs a separate existence query before the projection.
                        if (reciptQ?.Any() != true)
                            return null;

                        // The projection is translated to SQL. Customer, presenter and cashier
                        // names come from navigation properties, and TotalPrice is the sum of the
                        // detail rows' TotalPrice.
                        var list = await reciptQ.Select(q => new ReceptReportBusiness()
                        {
                            CustomerName = q.Tafsil.Name,
                            DateM = q.DateM,
                            Description = q.Description,
                            Discount = q.Discount,
                            Guid = q.Guid,
                            Number = q.Number,
                            PeopleCount = q.PepolCount,
                            ProsenterName = q.PresenterTafsil.Name,
                            TotalPrice = q.ReciptDetails.Sum(p => p.TotalPrice),
                            UserName = q.Order.CashierItem.Name,
                            TafsilGuid = q.CustomerGuid
                        }).ToListAsync();

                        return list;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                        throw;
                    }
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await db.DisposeAsync();
                }
            }
            #endregion
        }

        /// <summary>
        /// Stateless converter between ReciptBusiness and Recipt, used for both read and write
        /// mapping.
        /// </summary>
        private class mapper : IItemAsyncMapper<ReciptBusiness, Recipt>, IItemAsyncMapper<Recipt, ReciptBusiness>
        {
            /// <summary>
            /// Business-to-entity direction. A null source yields null, and a supplied destination
            /// is overwritten field by field instead of replaced.
            /// </summary>
            public Task<Recipt> MapAsync(string contextGuid, ReciptBusiness source, Recipt destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new Recipt();
                    destination.Guid = source.Guid;
                    destination.PresenterGuid = source.PresenterGuid;
                    destination.OrderGuid = source.OrderGuid;
                    destination.CustomerGuid = source.CustomerGuid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.Description = source.Description;
                    destination.Number = source.Number;
                    destination.Discount = source.Discount;
                    // Penalty is written to the entity here, but the entity-to-business direction
                    // below does not copy it back.
                    destination.Penalty = source.Penalty;
                    destination.PepolCount = source.PepolCount;
                    destination.DateM = source.DateM;
                    // MetaData is stored as a JSON string.
                    destination.MetaData = Json.ToStringJson(source.MetaData, false);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Entity-to-business direction. It sets ContextGuid even on a supplied destination, so
            /// the result is tied to the caller's context.
            /// </summary>
            public Task<ReciptBusiness> MapAsync(string contextGuid, Recipt source, ReciptBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new ReciptBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.PresenterGuid = source.PresenterGuid;
                    destination.OrderGuid = source.OrderGuid;
                    destination.CustomerGuid = source.CustomerGuid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.Description = source.Description;
                    destination.Number = source.Number;
                    destination.Discount = source.Discount;
                    destination.PepolCount = source.PepolCount;
                    destination.DateM = source.DateM;
                    // When the stored JSON is null or empty, MetaData keeps whatever value the
                    // destination already had.
                    if (!string.IsNullOrEmpty(source.MetaData))
                        destination.MetaData = Json.FromJson<ReciptMetaData>(source.MetaData);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// List mapping delegates to MapperUtilities and passes this mapper as the per-item
            /// converter.
            /// </summary>
            public Task<List<Recipt>> MapListAsync(string contextGuid, IEnumerable<ReciptBusiness> source, List<Recipt> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
                => MapperUtilities.MapListAsync<ReciptBusiness, Recipt>(source, contextGuid, this, destination, tranName, 20);

            public Task<List<ReciptBusiness>> MapListAsync(string contextGuid, IEnumerable<Recipt> source, List<ReciptBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
                => MapperUtilities.MapListAsync<Recipt, ReciptBusiness>(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
