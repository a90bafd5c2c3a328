/*
 * Stores and loads TozieList headers through an Entity Framework context taken from a shared
 * ContextHolder, and keeps their detail rows in step through a
 * TozieListDetailsPersistenceRepository built on the same holder. SaveAsync maps the business
 * object to an entity with the nested mapper and adds or updates it. It then deletes every detail
 * row for that Guid and saves the item's current DetailList, so details are replaced rather than
 * merged. GetAsync reverses this by mapping the header back and appending the details read by the
 * detail repository, while GetAllReportAsync reads summary rows from a stored procedure and
 * GetNextNumberAsync derives the next list number from the highest stored one. The writing methods
 * require a transaction name, and the reading methods dispose the context they obtained when no
 * transaction name is given.
 */
using JallaLio.Entities.Accounting.TozieLists;
using EntityCache.Business.Accounting.TozieList;
using EntityCache.Core.Repository.Accounting.TozieList;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static EntityCache.Business.Accounting.TozieList.TozieListBusiness;
using JallaLio.Model;
using PacketParser.Entities;

namespace JallaLio.Persistence.Repositories.Accounting.TozieLists
{
    /// <summary>
    /// Header repository for TozieList. The base class supplies dbContext and ContextGuid, and this
    /// class adds the mapper and detail handling on top of them.
    /// </summary>
    class TozieListPersistenceRepository : PersistenceRepository<TozieListBusiness, TozieList>, ITozieListRepository
    {
        /// <summary>
        /// Detail repository built on the same ContextHolder. Each call to it receives the same
        /// tranName as the header operation that triggers it.
        /// </summary>
        TozieListDetailsPersistenceRepository _detRepo;

        #region CanAttributes
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// Set once by Dispose, so a repeated call returns early instead of disposing the base a
        /// second time.
        /// </summary>
        public bool IsDisposed { get; private set; }
        #endregion

        #region SetMapper
        /// <summary>
        /// Both mapping directions share the single nested mapper instance. After Dispose sets
        /// Mapper to null, these properties return null.
        /// </summary>
        public override IItemAsyncMapper<TozieList, TozieListBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<TozieListBusiness, TozieList> MapToDatabase => Mapper;
        public override IItemMapper<TozieList, TozieListBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();  // نیازی به تبدیل همزمان نیست
        private mapper Mapper { get; set; }
        = new mapper();


        #endregion
        /// <summary>
        /// The detail repository is created here from the same holder, so it lives exactly as long
        /// as this repository does.
        /// </summary>
        public TozieListPersistenceRepository(ContextHolder db) : base(db)
        {
            _detRepo = new TozieListDetailsPersistenceRepository(db);
        }
        /// <summary>
        /// Any exception raised while disposing is logged and not rethrown to the caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "", "Dispose");
            }
        }

        /// <summary>
        /// Marks the header with the given Guid for removal on the transaction's context, then
        /// removes its detail rows through the detail repository using the same Guid and tranName.
        /// An empty tranName throws before any work is done. Other exceptions are logged and added
        /// to the returned info instead of being thrown.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("TranName");
            }
            var res = new ReturnedSaveFuncInfo();
            using (var monitor = new JaegerMonitor("RemoveAsync", timeout: 60000))
            {
                try
                {
                    // The context is looked up by transaction name, and the cast gives typed
                    // access to the TozieList set.
                    var context = await dbContext.GetContextAsync(tranName, 60000, "RemoveAsync").ConfigureAwait(false);
                    var dbcontext = (Acc_ModelContext)context;
                    #region GetData
                    var qdatabase = await dbcontext.TozieList
                       .SingleOrDefaultAsync(p => p.Guid == guid, token)
                       .ConfigureAwait(false);
                    // When no header matches, the details are left untouched and the fresh,
                    // unchanged result is returned.
                    if (qdatabase == null)
                    {
                        return res;
                    }
                    #endregion
                    dbcontext.TozieList.Remove(qdatabase);

                    // Detail removal is keyed by the header Guid, and its result is merged into
                    // res with the Ok state.
                    res.AddReturnedValue(await _detRepo.RemoveAsync(guid, tryCount, token, tranName).ConfigureAwait(false), ReturnedState.Ok);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, "", "RemoveAsync");
                    res.AddReturnedValue(ex);
                }
                return res;
            }
        }


        /// <summary>
        /// Runs sp_Acc_TozieList_GetAll with no parameters and turns each row into a
        /// TozieListRepostBusiness through LoadData. Cancellation, plus two known connection
        /// messages, surface as OperationCanceledException, while other errors are logged and
        /// rethrown. The context is fetched before the try block, so a failure there is neither
        /// logged nor translated.
        /// </summary>
        public async Task<IEnumerable<TozieListRepostBusiness>> GetAllReportAsync(CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName, 60000, "GetAllReportAsync").ConfigureAwait(false);

            try
            {
                List<TozieListRepostBusiness> list = new List<TozieListRepostBusiness>();
                var dr = await context.ExecuteReaderAsync("sp_Acc_TozieList_GetAll", null, tranName, token, System.Data.CommandType.StoredProcedure, 30, "GetAllReportAsync").ConfigureAwait(false);
                while (await dr.ReadAsync().ConfigureAwait(false))
                {
                    list.Add(LoadData(dr, token));
                }
                dr.Close();
                // A row whose Guid column is NULL keeps the Guid it was constructed with, and any
                // row left with Guid.Empty is dropped here. The Where filter is lazy, so it runs
                // only when the caller enumerates the result.
                return list?.Where((q) => q.Guid != Guid.Empty);
            }
            catch (OperationCanceledException)
            { throw; }
            catch (Exception ex)
            {
                // Both of these messages are turned into cancellation, so a closed connection
                // reaches callers the same way a cancelled token does.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex, "", "GetAllReportAsync");
                throw;
            }
            finally
            {
                // Only a context fetched without a transaction name is disposed here. A context
                // tied to a tranName is left open.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync("GetAllReportAsync").ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Reads one row by column name. A DBNull column leaves its property as the constructor set
        /// it, so a NULL SellSum is never assigned. The casts expect int for Number and the counts,
        /// decimal for the sums, and Guid for Guid and CashierGuid; any other type throws, and that
        /// exception is logged and rethrown.
        /// </summary>
        private TozieListRepostBusiness LoadData(System.Data.Common.DbDataReader dr, CancellationToken token)
        {
            try
            {
                TozieListRepostBusiness st = new TozieListRepostBusiness(ContextGuid);
                if (dr["Guid"] != DBNull.Value)
                    st.Guid = (Guid)dr["Guid"];
                if (dr["Number"] != DBNull.Value)
                    st.Number = (int)dr["Number"];
                if (dr["DateM"] != DBNull.Value)
                    st.DateM = (DateTime)dr["DateM"];
                if (dr["DriverName"] != DBNull.Value)
                    st.DriverName = dr["DriverName"].ToString();
                if (dr["DriverMobile1"] != DBNull.Value)
                    st.DriverMobile1 = dr["DriverMobile1"].ToString();
                if (dr["DriverMobile2"] != DBNull.Value)
                    st.DriverMobile2 = dr["DriverMobile2"].ToString();
                if (dr["CarNumber"] != DBNull.Value)
                    st.CarNumber = dr["CarNumber"].ToString();
                if (dr["Description"] != DBNull.Value)
                    st.Description = dr["Description"].ToString();
                if (dr["CashierGuid"] != DBNull.Value)
                    st.CashierGuid = (Guid)dr["CashierGuid"];
                if (dr["CashierName"] != DBNull.Value)
                    st.CashierName = dr["CashierName"].ToString();
                if (dr["SellCount"] != DBNull.Value)
                    st.SellCount = (int)dr["SellCount"];
                if (dr["SellSum"] != DBNull.Value)
                    st.SellSum = (decimal)dr["SellSum"];
                if (dr["BackSellCount"] != DBNull.Value)
                    st.BackSellCount = (int)dr["BackSellCount"];
                if (dr["BackSellSum"] != DBNull.Value)
                    st.BackSellSum = (decimal)dr["BackSellSum"];
                if (dr["ReceptionCount"] != DBNull.Value)
                    st.ReceptionCount = (int)dr["ReceptionCount"];
                if (dr["ReceptionSum"] != DBNull.Value)
                    st.ReceptionSum = (decimal)dr["ReceptionSum"];
                return st;
            }
            catch (OperationCanceledException)
            { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex, "", "LoadData");
                throw;
            }
        }

        /// <summary>
        /// Returns one more than the highest stored Number, or 1 when the table is empty. For
        /// example, with numbers 3, 7 and 5 stored, the top row is 7 and the result is 8.
        /// </summary>
        public async Task<int> GetNextNumberAsync(CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName, 60000, "GetNextNumberAsync").ConfigureAwait(false);
            var dbcontext = (Acc_ModelContext)context;
            using (new JaegerMonitor("GetNextNumberAsync", timeout: 60000))
            {
                try
                {
                    // Take(1) limits the query to the top row, so SingleOrDefault never sees more
                    // than one element.
                    var last = await dbcontext.TozieList
                                        .OrderByDescending(x => x.Number)
                                        .Take(1)
                                        .SingleOrDefaultAsync(token)
                                        .ConfigureAwait(false);

                    // For an empty table, last?.Number + 1 evaluates to null through null
                    // propagation, and ?? turns that null into 1.
                    return last?.Number + 1 ?? 1;
                }
                catch (System.Threading.ThreadAbortException)
                {
                    throw;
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
                    WebErrorLog.Instance.StartLog(ex, "", "GetNextNumberAsync");
                    throw;
                }
                finally
                {
                    // This follows the same disposal rule as GetAllReportAsync: the context is
                    // released only when no transaction name was given.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await dbcontext.DisposeAsync("GetNextNumberAsync").ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the header with AddOrUpdateAsync keyed by its Guid, then removes every existing
        /// detail row for that Guid and saves item.DetailList in full. Exceptions other than
        /// ThreadAbortException are logged and returned inside the result rather than thrown. An
        /// exception in one step skips all of the steps after it.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(TozieListBusiness item, short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("tranName");
            }
            using (var monitor = new JaegerMonitor("SaveAsync", timeout: 60000))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var context = await dbContext.GetContextAsync(tranName, 60000, "SaveAsync").ConfigureAwait(false);
                    var dbcontext = (Acc_ModelContext)context;
                    // Generating the Guid before mapping gives the entity, its details and the
                    // caller's item the same key, because the new Guid is written back into item.
                    if (item.Guid == Guid.Empty)
                    {
                        item.Guid = Guid.NewGuid();
                    }
                    var dbitem = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync<TozieList>(dbitem, dbitem.Guid).ConfigureAwait(false), ReturnedState.Ok);


                    #region Insert && Delete SubItems

                    // Removal has to come before saving. If the order were swapped, this remove
                    // would delete the detail rows that had just been written.
                    ret.AddReturnedValue(await _detRepo.RemoveAsync(item.Guid, tryCount, token, tranName).ConfigureAwait(false), ReturnedState.Ok);

                    // ToList copies DetailList into a list. When DetailList is null, null is
                    // passed on to the detail repository.
                    ret.AddReturnedValue(await _detRepo.SaveAsync(item.DetailList?.ToList(), item.Guid, tryCount, token, tranName).ConfigureAwait(false), ReturnedState.Ok);
                    #endregion
                }
                catch (System.Threading.ThreadAbortException)
                { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, "", "SaveAsync");
                    ret.AddReturnedValue(ex);

                }
                return ret;
            }

        }

        /// <summary>
        /// Returns null when no header matches. Otherwise it maps the header with its ChangeStatus
        /// reset and appends the detail rows that the detail repository finds for that Guid.
        /// </summary>
        public override async Task<TozieListBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName, 60000, "GetAsync").ConfigureAwait(false);
            var dbcontext = (Acc_ModelContext)context;
            using (new JaegerMonitor("GetAsync", timeout: 60000))
            {
                try
                {
                    var qdatabase = await dbcontext.TozieList
                        .FirstOrDefaultAsync(x => x.Guid == guid, token)
                        .ConfigureAwait(false);
                    if (qdatabase == null)
                    {
                        return null;
                    }
                    TozieListBusiness ret = await MapFromDatabase.MapAsync(ContextGuid, qdatabase, null, tranName, token).ConfigureAwait(false);
                    List<TozieListDetailBusiness> varExistsbdys = await _detRepo.GetAllAsync(ret.Guid, token, tranName).ConfigureAwait(false);
                    // Details are attached after mapping because the mapper copies header fields
                    // only.
                    await ret.AddRangeToListSanadAsync(varExistsbdys, false).ConfigureAwait(false);
                    return ret;
                }
                catch (System.Threading.ThreadAbortException)
                {
                    throw;
                }
                catch (OperationCanceledException)
                { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex, "", "GetAsync");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await dbcontext.DisposeAsync("GetAsync").ConfigureAwait(false);
                    }
                }
            }
        }


        /// <summary>
        /// Copies the header fields between TozieList and TozieListBusiness in both directions;
        /// details are not part of the mapping. A null source yields a null result, and a supplied
        /// destination is overwritten field by field rather than replaced. Both single-item methods
        /// finish synchronously and return completed tasks.
        /// </summary>
        private class mapper : IItemAsyncMapper<TozieListBusiness, TozieList>, IItemAsyncMapper<TozieList, TozieListBusiness>
        {
            public Task<TozieList> MapAsync(string contextGuid, TozieListBusiness source, TozieList destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {

                try
                {
                    if (source == null)
                    {
                        // A null source maps to a null entity, even when a destination object was
                        // passed in.
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new TozieList();
                    }

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Number = source.Number;
                    destination.DateM = source.DateM;
                    destination.DriverName = source.DriverName;
                    destination.DriverMobile1 = source.DriverMobile1;
                    destination.DriverMobile2 = source.DriverMobile2;
                    destination.CarNumber = source.CarNumber;
                    destination.Description = source.Description;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Status = source.Status;
                }
                catch (OperationCanceledException)
                { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex, "", "MapAsync");
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<TozieListBusiness> MapAsync(string contextGuid, TozieList source, TozieListBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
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
                        // The new business object is created with the contextGuid that the caller
                        // passed in.
                        destination = new TozieListBusiness(contextGuid);
                    }
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Number = source.Number;
                    destination.DateM = source.DateM;
                    destination.DriverName = source.DriverName;
                    destination.DriverMobile1 = source.DriverMobile1;
                    destination.DriverMobile2 = source.DriverMobile2;
                    destination.CarNumber = source.CarNumber;
                    destination.Description = source.Description;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Status = source.Status;
                    // A freshly loaded item starts with no pending change state.
                    destination.ChangeStatus = PacketParser.Entities.EntityChangeSt.None;

                }
                catch (OperationCanceledException)
                { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex, "", "MapAsync");
                    throw;
                }
                return Task.FromResult(destination);
            }


            /// <summary>
            /// List mapping delegates each element to this mapper through the MapListAsync
            /// extension.
            /// </summary>
            public Task<List<TozieList>> MapListAsync(string contextGuid, IEnumerable<TozieListBusiness> source, List<TozieList> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return source.MapListAsync<TozieListBusiness, TozieList>(contextGuid, this, destination, tranName);
            }

            public Task<List<TozieListBusiness>> MapListAsync(string contextGuid, IEnumerable<TozieList> source, List<TozieListBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return source.MapListAsync<TozieList, TozieListBusiness>(contextGuid, this, destination, tranName);
            }
        }
    }
}
