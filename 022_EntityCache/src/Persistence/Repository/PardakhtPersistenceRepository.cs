/*
 * Keeps Pardakht header rows in SQLite and coordinates five child repositories that hold the Bank,
 * CheckM, CheckSh, Enteghal and Naghd detail rows of each header, all built on the connection and
 * context given to the constructor. Writes (save, remove, status updates and the raw updates) take
 * Locks.DbSemaphore around their connection work and release it in finally blocks, while reads
 * query the table without it. SaveAsync upserts the header and then replaces every detail set,
 * RemoveAsync deletes the header and then each detail set, and GetAsync rebuilds the business
 * object from the header plus each child's rows. SetSaveResultAsync and SetDeliveryAsync record
 * the server's replies in ServerStatus, IsTemp and the delivery fields, which GetAllNotSentAsync
 * later reads to pick the rows still to send. The nested MapperClass converts between the table
 * row, the business object and the report row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using EntityCache.Filters;
using EntityCache.Persistence.Repository.Accounting.Details;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Mapping;
using Serilog;
using SQLite;

namespace EntityCache.Persistence.Repository
{
    internal partial class PardakhtPersistenceRepository : IPardakhtRepository
    {
        /// <summary>
        /// The five child repositories, created in the constructor on the same connection and
        /// context; the Mapper receives these same instances, and Dispose disposes and clears each
        /// one in turn.
        /// </summary>
        private PardakhtBankPersistenceRepository _pardakhtBankRepo;
        private PardakhtCheckMPersistanceRepository _pardakhtCheckMRepo;
        private PardakhtCheckShPersistanceRepository _pardakhtCheckShRepo;
        private Sanad_DetPersistanceRepository _pardakhtEnteghalShRepo;
        private PardakhtNaghdPersistenceRepository _pardakhtNaghdRepo;

        /// <summary>
        /// Set by the constructor; Dispose closes it and sets it back to null from a pool thread.
        /// </summary>
        protected SQLiteAsyncConnection AsyncConnection { get; set; }

        /// <summary>
        /// Counts header rows: a null status counts all rows, true counts rows whose Status is
        /// true, and false counts rows whose Status is false. The line marker records which branch
        /// ran, so the log shows which query failed; on any error the count returned is 0.
        /// </summary>
        public async Task<int> DbCountAsync(bool? status, string tranName)
        {
            int res = 0;
            int line = 0;
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            try
            {
                if (status == null)
                {
                    line = 1;
                    res = await AsyncConnection.Table<EntityCache.Entities.Pardakht>().CountAsync();
                }
                else if (status.Value)
                {
                    line = 2;
                    res = await AsyncConnection.Table<EntityCache.Entities.Pardakht>().Where(q => q.Status).CountAsync();
                }
                else
                {
                    line = 3;
                    res = await AsyncConnection.Table<EntityCache.Entities.Pardakht>().Where(q => !q.Status).CountAsync();
                }
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, $"IsDisposed:{IsDisposed}//AsyncConnection is null:{AsyncConnection == null}//Line:{line}");
            }
            return res;
        }

        /// <summary>
        /// The three attributes keep this flag out of the SQLite-net column mapping and out of XML
        /// and Json.NET serialization. It is set in Dispose and never cleared, and most methods
        /// check it first and throw ObjectDisposedException once it is set.
        /// </summary>
        [IgnoreAttribute]
        [System.Xml.Serialization.XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// The five child repositories are built before the Mapper, so the Mapper receives live
        /// instances rather than nulls. A null connection raises ArgumentNullException, which the
        /// catch logs instead of rethrowing, so the object is still created, with AsyncConnection,
        /// Context, the child repositories and the Mapper all left null.
        /// </summary>
        public PardakhtPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context)
        {
            try
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                AsyncConnection = asyncConnection ?? throw new ArgumentNullException(nameof(asyncConnection));
                Context = context;
                _pardakhtBankRepo = new PardakhtBankPersistenceRepository(asyncConnection, context);
                _pardakhtCheckMRepo = new PardakhtCheckMPersistanceRepository(asyncConnection, context);
                _pardakhtCheckShRepo = new PardakhtCheckShPersistanceRepository(asyncConnection, context);
                _pardakhtEnteghalShRepo = new Sanad_DetPersistanceRepository(asyncConnection, context);
                _pardakhtNaghdRepo = new PardakhtNaghdPersistenceRepository(asyncConnection, context);
                Mapper = new MapperClass(_pardakhtCheckMRepo, _pardakhtCheckShRepo, _pardakhtEnteghalShRepo, _pardakhtBankRepo, _pardakhtNaghdRepo);
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        /// <summary>
        /// Context has only a getter, so it is fixed at construction; ContextGuid reads its Guid on
        /// each use and is passed to every mapping call.
        /// </summary>
        public WebContextHolder Context { get; }
        public string ContextGuid => Context.Guid;

        /// <summary>
        /// A second call returns at once, so only the first call closes the connection and disposes
        /// the children.
        /// </summary>
        public void Dispose()
        {
            int line = 0;
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                // The flag is set before any cleanup, so calls made from this point throw
                // ObjectDisposedException even while the connection is still closing.
                IsDisposed = true;

                line = 1;
                if (AsyncConnection != null)
                {
                    // The close runs on a pool thread and Dispose does not wait for it; the field
                    // is cleared from that thread afterwards.
                    Task.Run(() =>
                    {
                        line = 2;
                        AsyncConnection.CloseAsync();
                        AsyncConnection = null;
                    });
                }
                // Children are disposed in the order they were created, and each field is nulled
                // right after; the marker moves on after each Dispose, so a logged 3 means the
                // Bank repository was done and the failure came in the CheckM step.
                _pardakhtBankRepo.Dispose();
                line = 3;
                _pardakhtBankRepo = null;
                _pardakhtCheckMRepo.Dispose();
                line = 4;
                _pardakhtCheckMRepo = null;
                _pardakhtCheckShRepo.Dispose();
                line = 5;
                _pardakhtCheckShRepo = null;
                _pardakhtEnteghalShRepo.Dispose();
                line = 6;
                _pardakhtEnteghalShRepo = null;
                _pardakhtNaghdRepo.Dispose();
                _pardakhtNaghdRepo = null;
                line = 7;
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp, $"The Line Number iS : {line}");
            }
        }
        /// <summary>
        /// Deletes the header row with this Guid, then asks each child repository, in the order
        /// Bank, CheckM, CheckSh, Enteghal, Naghd, to remove the rows linked to the same Guid, all
        /// while holding the semaphore. The first child result with HasError is returned as is and
        /// the later children are not called; when every child succeeds, the empty ret created
        /// above is returned, not the last child's result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    try
                    {
                        // The finally below releases the semaphore on every exit from this block,
                        // including the early returns on a child error.
                        await Locks.DbSemaphore.WaitAsync();
                        await AsyncConnection.Table<EntityCache.Entities.Pardakht>().DeleteAsync(x => x.Guid == item);
                        ReturnedSaveFuncInfo returnedSaveFuncInfo = await _pardakhtBankRepo.RemoveAsync(item, tryCount, tranName);
                        if (returnedSaveFuncInfo.HasError)
                        {
                            return returnedSaveFuncInfo;
                        }
                        returnedSaveFuncInfo = await _pardakhtCheckMRepo.RemoveAsync(item, tryCount, tranName);
                        if (returnedSaveFuncInfo.HasError)
                        {
                            return returnedSaveFuncInfo;
                        }
                        returnedSaveFuncInfo = await _pardakhtCheckShRepo.RemoveAsync(item, tryCount, tranName);
                        if (returnedSaveFuncInfo.HasError)
                        {
                            return returnedSaveFuncInfo;
                        }
                        returnedSaveFuncInfo = await _pardakhtEnteghalShRepo.RemoveAsync(item, tryCount, tranName);
                        if (returnedSaveFuncInfo.HasError)
                        {
                            return returnedSaveFuncInfo;
                        }
                        returnedSaveFuncInfo = await _pardakhtNaghdRepo.RemoveAsync(item, tryCount, tranName);
                        if (!returnedSaveFuncInfo.HasError)
                        {
                            return ret;
                        }
                        return returnedSaveFuncInfo;
                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (OperationCanceledException ex)
                {
                    // Cancellation is caught ahead of the general handler, so a cancelled delete
                    // is stored in ret and returned without a retry or a log entry.
                    ret.AddReturnedValue(ex);
                }
                catch (Exception exp)
                {
                    // A retry runs only while tryCount is above zero, one second apart, and its
                    // result is returned. Without a retry, this call logs the exception and returns
                    // its own error.
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        // The inner finally has already released the semaphore, so the recursive
                        // call can take it again. With tryCount 2 a failing call retries with 1
                        // and then 0, so the whole delete chain runs at most three times.
                        return await RemoveAsync(item, --tryCount, tranName);
                    }
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                    ret.AddReturnedValue(exp);
                }
                return ret;
            }
        }

        /// <summary>
        /// Loads every header row that matches the filter and maps each to a report row; detail
        /// rows are not loaded. Each test applies only when its filter value is set: the date range
        /// needs both DateFrom and DateTo, the sum range needs both SumFrom and SumTo non-zero, and
        /// a null IsSent, IsDelivered or Status skips that test. Any error is logged and null is
        /// returned, not an empty list.
        /// </summary>
        public async Task<IEnumerable<PardakhtReportBusiness>> GetAllAsync(PardakhtFilter filter, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // The cleaned description is written back onto the caller's filter object; an
                    // empty string afterwards means no description test.
                    filter.Description = Text.FixString(filter.Description);
                    // Example: SumFrom 100 with SumTo 0 applies no sum limit at all; IsSent true
                    // keeps rows with a non-empty HostRefrenced, and IsDelivered false keeps rows
                    // whose DeliveryId is 0. SQLite-net translates this expression into SQL, so
                    // only operations it can translate belong in it.
                    List<EntityCache.Entities.Pardakht> pardakht = await AsyncConnection.Table<EntityCache.Entities.Pardakht>()
                    .Where(x => (filter.DateFrom == null || filter.DateTo == null || x.Date >= filter.DateFrom && x.Date <= filter.DateTo)
                                     && (filter.SumFrom == 0 || filter.SumTo == 0 || x.Sum >= filter.SumFrom && x.Sum <= filter.SumTo)
                                     && (filter.Description == "" || x.Description.Contains(filter.Description))
                                     &&(filter.IsSent==null|| (filter.IsSent==true && x.HostRefrenced!="")|| (filter.IsSent==false && x.HostRefrenced==""))
                                     &&(filter.IsDelivered==null ||(filter.IsDelivered==true && x.DeliveryId >0)||(filter.IsDelivered==false && x.DeliveryId==0))
                                     &&(filter.Status==null || x.Status==filter.Status))
                                     .ToListAsync();

                    return await MapFromDatabaseToReport.MapListAsync(ContextGuid, pardakht);
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    return null;
                }
            }
        }

        /// <summary>
        /// Saves a whole Pardakht: the header through InsertOrReplaceAsync, then every detail set.
        /// The existing detail rows for this Guid are first removed in all five child repositories,
        /// and only then are the new Bank, CheckM, CheckSh, Enteghal and Naghd lists saved, so
        /// after success the stored details match the item's lists. The first child error is
        /// returned as is and stops the remaining calls.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(PardakhtBusiness item, short tryCount, string tranName)
        {

            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // An empty Guid gets a new one before mapping so the header and all detail
                    // calls share one key; the item keeps it, so a retry replaces the same row
                    // instead of adding another.
                    if (item.Guid == Guid.Empty)
                    {
                        item.Guid = Guid.NewGuid();
                    }
                    // Mapping runs before the semaphore is taken, so its awaited name and account
                    // lookups on the item do not hold the lock.
                    EntityCache.Entities.Pardakht result = await MapToDatabase.MapAsync(ContextGuid, item, null);
                    try
                    {
                        await Locks.DbSemaphore.WaitAsync();
                        await AsyncConnection.InsertOrReplaceAsync(result);
                        ReturnedSaveFuncInfo returnedSaveFuncInfo = await _pardakhtBankRepo.RemoveAsync(item.Guid, tryCount, tranName);
                        if (returnedSaveFuncInfo.HasError)
                        {
                            return returnedSaveFuncInfo;
                        }
                        returnedSaveFuncInfo = await _pardakhtCheckMRepo.RemoveAsync(item.Guid, tryCount, tranName);
                        if (returnedSaveFuncInfo.HasError)
                        {
                            return returnedSaveFuncInfo;
                        }
                        returnedSaveFuncInfo = await _pardakhtCheckShRepo.RemoveAsync(item.Guid, tryCount, tranName);
                        if (returnedSaveFuncInfo.HasError)
                        {
                            return returnedSaveFuncInfo;
                        }
                        returnedSaveFuncInfo = await _pardakhtEnteghalShRepo.RemoveAsync(item.Guid, tryCount, tranName);
                        if (returnedSaveFuncInfo.HasError)
                        {
                            return returnedSaveFuncInfo;
                        }
                        returnedSaveFuncInfo = await _pardakhtNaghdRepo.RemoveAsync(item.Guid, tryCount, tranName);
                        if (returnedSaveFuncInfo.HasError)
                        {
                            return returnedSaveFuncInfo;
                        }
                        returnedSaveFuncInfo = await _pardakhtBankRepo.SaveAsync(item.Bank.ToList(), item.Guid, tryCount, tranName);
                        if (returnedSaveFuncInfo.HasError)
                        {
                            return returnedSaveFuncInfo;
                        }
                        returnedSaveFuncInfo = await _pardakhtCheckMRepo.SaveAsync(item.CheckM.ToList(), item.Guid, tryCount, tranName);
                        if (returnedSaveFuncInfo.HasError)
                        {
                            return returnedSaveFuncInfo;
                        }
                        returnedSaveFuncInfo = await _pardakhtCheckShRepo.SaveAsync(item.CheckSh.ToList(), item.Guid, tryCount, tranName);
                        if (returnedSaveFuncInfo.HasError)
                        {
                            return returnedSaveFuncInfo;
                        }
                        // Enteghal rows go through SaveRangeAsync without the header Guid, while
                        // the other four sets receive item.Guid.
                        returnedSaveFuncInfo = await _pardakhtEnteghalShRepo.SaveRangeAsync(item.Enteghal.ToList(), tryCount, tranName);
                        if (returnedSaveFuncInfo.HasError)
                        {
                            return returnedSaveFuncInfo;
                        }
                        returnedSaveFuncInfo = await _pardakhtNaghdRepo.SaveAsync(item.Naghd.ToList(), item.Guid, tryCount, tranName);
                        if (returnedSaveFuncInfo.HasError)
                        {
                            return returnedSaveFuncInfo;
                        }
                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();
                    }
                    // Reached only after all ten child calls succeeded and the finally has
                    // released the semaphore.
                    return new ReturnedSaveFuncInfo();
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception exp)
                {
                    // Retries while tryCount is zero or above, one second apart, and each retry
                    // reruns the whole save. With tryCount 1 the calls run with 1, 0 and -1, so a
                    // save that keeps failing is tried three times before the error is logged and
                    // returned.
                    if (tryCount >= 0)
                    {
                        await Task.Delay(1000);
                        return await SaveAsync(item, --tryCount, tranName);
                    }
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                    return new ReturnedSaveFuncInfo(exp);
                }
            }
        }

        /// <summary>
        /// Finds the first header row with this Id2 and returns its Guid. A missing row and a
        /// failed query both give Guid.Empty, so the result alone does not tell them apart.
        /// </summary>
        public async Task<Guid> Id2ToGuidAsync(int id2, string tranName)
        {

            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    return (await AsyncConnection.Table<EntityCache.Entities.Pardakht>().FirstOrDefaultAsync(x => x.Id2 == id2))?.Guid ?? Guid.Empty;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception exp)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                    return Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Empties the Pardakht header table under the semaphore; this method does not call the
        /// child repositories, so their detail rows stay as they are.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAllAsync(short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    try
                    {
                        await Locks.DbSemaphore.WaitAsync();
                        await AsyncConnection.DeleteAllAsync<EntityCache.Entities.Pardakht>();
                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();
                    }
                    return new ReturnedSaveFuncInfo();
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception exp)
                {
                    // Same retry rule as RemoveAsync: only while tryCount is above zero. The retry's
                    // result is returned; without a retry, the error from this attempt is.
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        return await RemoveAllAsync(--tryCount, tranName);
                    }
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                    return new ReturnedSaveFuncInfo(exp);
                }
            }
        }

        /// <summary>
        /// Returns one more than the highest stored Id2: with a highest value of 42 the result is
        /// 43, and an empty table gives 0 + 1 = 1. Errors are logged and also return 1. The query
        /// only reads, outside the semaphore, so the number is not reserved until a row with it is
        /// saved.
        /// </summary>
        public async Task<int> NextId2Async(string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // A cleared connection raises a named NullReferenceException, which the catch
                    // logs before returning 1.
                    if (AsyncConnection == null)
                        throw new NullReferenceException("AsyncConnection");
                    return ((await AsyncConnection.Table<EntityCache.Entities.Pardakht>().OrderByDescending(x => x.Id2).Take(1).FirstOrDefaultAsync())?.Id2 ?? 0) + 1;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    return 1;
                }
            }
        }
        /// <summary>
        /// Loads one Pardakht by Guid: maps the header row, resets ChangeStatus to None, then
        /// appends the detail rows fetched from each child repository. Null comes back both when no
        /// row has the Guid and when any step throws; the line marker in the log shows which step
        /// failed.
        /// </summary>
        public async Task<PardakhtBusiness> GetAsync(Guid guid, string tranName = "")
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                int line = 0;
                try
                {

                    var pardakht = await AsyncConnection.Table<EntityCache.Entities.Pardakht>().FirstOrDefaultAsync(x => x.Guid == guid);
                    line = 1;
                    if (pardakht == null)
                        return null;
                    PardakhtBusiness ret = await MapFromDatabase.MapAsync(ContextGuid, pardakht);
                    line = 2;
                    if (ret != null)
                    {
                        ret.ChangeStatus = EntityChangeSt.None;
                        ret.AddRangeToDetList(await _pardakhtBankRepo.GetAllAsync(ret.Guid, tranName));
                        line = 3;
                        ret.AddRangeToDetList(await _pardakhtCheckMRepo.GetAllAsync(ret.Guid, tranName));
                        line = 4;
                        ret.AddRangeToDetList(await _pardakhtCheckShRepo.GetAllAsync(ret.Guid, tranName));
                        line = 5;
                        ret.AddRangeToDetList(await _pardakhtNaghdRepo.GetAllAsync(ret.Guid, tranName));
                        line = 5;
                        // Enteghal rows are read through the Sanad_Det repository with
                        // Document.Pardakht as the document kind, while the other four children
                        // take only the Guid.
                        ret.AddRangeToDetList(await _pardakhtEnteghalShRepo.GetAllAsync(ret.Guid, Document.Pardakht, null, null, tranName));
                        line = 6;
                    }
                    return ret;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception exp)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exp, $"The Error Line Has Line : {line}");
                    return null;
                }
            }
        }

        /// <summary>
        /// Records the server's reply to a save on the stored row: HostRefrenced and both messages
        /// are copied, and SaveResultStatus sets both ServerStatus and IsTemp. A failed save gives
        /// ServerInValid with IsTemp true, which keeps the row out of GetAllNotSentAsync because
        /// that query requires IsTemp false. When no row has the Guid the result is null, not a
        /// ReturnedSaveFuncInfo.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // The wait comes before the inner try, so the finally releases only a
                    // semaphore that was actually acquired.
                    await Locks.DbSemaphore.WaitAsync(token);
                    try
                    {
                        if (AsyncConnection == null)
                            throw new NullReferenceException("AsyncConnection");
                        EntityCache.Entities.Pardakht row = await AsyncConnection.Table<EntityCache.Entities.Pardakht>().Where(x => x.Guid == item.Guid).FirstOrDefaultAsync();
                        if (row == null)
                        {
                            return null;
                        }
                        row.HostRefrenced = item.HostRefrenced;
                        row.ServerStatus = !item.SaveResultStatus ? ServerStatusForClient.ServerInValid : ServerStatusForClient.ServerValid;
                        row.DeliveryMessage = item.Message;
                        row.DeliveryShortMessage = item.Shortmessage;
                        row.IsTemp = !item.SaveResultStatus;
                        // InsertOrReplaceAsync writes the whole row back, so the columns read
                        // above are stored again along with the changed ones.
                        await AsyncConnection.InsertOrReplaceAsync(row);
                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();
                    }
                    return new ReturnedSaveFuncInfo();
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception exp)
                {
                    // Retries while tryCount is zero or above, so tryCount 0 still gives one retry
                    // with -1. A cancelled token makes WaitAsync throw into this handler and
                    // Task.Delay then throws as well, so cancellation leaves the method as an
                    // exception instead of another attempt.
                    if (tryCount >= 0)
                    {
                        await Task.Delay(1000, token);
                        return await SetSaveResultAsync(item, token, --tryCount, tranName);
                    }
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                    return new ReturnedSaveFuncInfo(exp);
                }
            }
        }

        /// <summary>
        /// Records a delivery report on the stored row. A successful delivery sets DeliveryOK when
        /// the row has no HostRefrenced and SaveAndDeliveryOK when it has one; a failed delivery
        /// sets DeliveryNok and IsTemp true, while success leaves IsTemp as it was. A missing row
        /// returns the empty ret, which reads as success.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // The token is checked before waiting, after acquiring the semaphore and just
                    // before the write; each check returns an error result without touching the
                    // row, and the last two still release through the finally.
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    await Locks.DbSemaphore.WaitAsync(token);
                    try
                    {
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }

                        if (AsyncConnection == null)
                            throw new NullReferenceException("AsyncConnection");
                        EntityCache.Entities.Pardakht row = await AsyncConnection.Table<EntityCache.Entities.Pardakht>().Where(x => x.Guid == del.Guid).FirstOrDefaultAsync();
                        if (row == null)
                        {
                            return ret;
                        }
                        if (del.DeliveryStatus)
                        {
                            row.ServerStatus = string.IsNullOrEmpty(row.HostRefrenced) ? ServerStatusForClient.DeliveryOK : ServerStatusForClient.SaveAndDeliveryOK;
                        }
                        else
                        {
                            row.ServerStatus = ServerStatusForClient.DeliveryNok;
                        }
                        row.DeliveryStatus = del.DeliveryStatus;
                        // DeliveryDate takes the local clock time of this write, not a time
                        // carried in the report.
                        row.DeliveryDate = DateTime.Now;
                        row.DeliveryId = del.DeliveryId;
                        row.DeliveryMessage = del.Message;
                        row.DeliveryShortMessage = del.ShortMessage;
                        if (!del.DeliveryStatus)
                        {
                            row.IsTemp = true;
                        }
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }

                        await AsyncConnection.InsertOrReplaceAsync(row);
                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();
                    }
                }
                catch (OperationCanceledException ex)
                {
                    // OperationCanceledException, including one thrown by WaitAsync(token), is
                    // stored in ret and returned with no retry and no log entry.
                    ret.AddReturnedValue(ex);
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception exp)
                {
                    // Each retry waits one second per remaining try: tryCount 3 becomes 2 and
                    // waits 2000 ms, then 1000 ms with 1, then 0 ms with 0, after which the error
                    // is logged and returned, four attempts in all.
                    if (tryCount > 0)
                    {
                        await Task.Delay(--tryCount * 1000);
                        return await SetDeliveryAsync(del, token, tryCount, tranName);
                    }
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                    ret.AddReturnedValue(exp);
                }
                return ret;
            }
        }

        /// <summary>
        /// Collects the Pardakht items still to be sent: rows with status DeliveryNok, BeforeSend
        /// or ServerInValid, a null or empty HostRefrenced and IsTemp false. A row is kept only
        /// when CustomerIsSend accepts its TafsilGuid, and each kept row is reloaded in full
        /// through GetAsync, which runs the header query and the five detail queries again. No
        /// match gives an empty list; an error is logged and gives null.
        /// </summary>
        public async Task<List<PardakhtBusiness>> GetAllNotSentAsync(string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            int line = 0;
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    line = 1;
                    List<PardakhtBusiness> ret = new List<PardakhtBusiness>();
                    // Example: a row with status BeforeSend, HostRefrenced null and IsTemp false
                    // is picked; the same row with HostRefrenced set is skipped whatever its
                    // status.
                    List<EntityCache.Entities.Pardakht> rows = await AsyncConnection.Table<EntityCache.Entities.Pardakht>().Where(e =>
                        (e.ServerStatus == ServerStatusForClient.DeliveryNok || e.ServerStatus == ServerStatusForClient.BeforeSend ||
                         e.ServerStatus == ServerStatusForClient.ServerInValid) && (e.HostRefrenced == null || e.HostRefrenced == "") && e.IsTemp == false)
                        .ToListAsync();
                    line = 2;
                    if (rows?.Count > 0)
                    {
                        foreach (var pardakht in rows)
                        {
                            if (pardakht != null && await CustomerIsSend(pardakht.TafsilGuid))
                            {
                                ret.Add(await GetAsync(pardakht.Guid));
                            }
                        }
                    }
                    line = 3;
                    return ret;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, $"Error Line Has {line}");
                    return null;
                }
            }
        }
        /// <summary>
        /// Decides whether a Pardakht's customer allows sending: true when the customer row with
        /// this Guid has DeliveryOK or SaveAndDeliveryOK, and also true when no such row exists or
        /// the lookup throws; only a customer found in any other status gives false.
        /// </summary>
        public async Task<bool> CustomerIsSend(Guid guid)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            try
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                var customer = await AsyncConnection.Table<EntityCache.Entities.Customer>().FirstOrDefaultAsync(p => p.Guid == guid);
                if (customer == null)
                {
                    return true;
                }
                if (customer.ServerStatus == ServerStatusForClient.SaveAndDeliveryOK || customer.ServerStatus == ServerStatusForClient.DeliveryOK)
                {
                    return true;
                }
                return false;
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
                return true;
            }
        }

        /// <summary>
        /// Loads only the header and maps it to a report row; detail rows are not read. A missing
        /// row or an error gives null.
        /// </summary>
        public async Task<PardakhtReportBusiness> GetReportAsync(Guid guid, string tranName = "")
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var pardakht = await AsyncConnection.Table<EntityCache.Entities.Pardakht>().FirstOrDefaultAsync(x => x.Guid == guid);
                    if (pardakht == null)
                        return null;
                    return await MapFromDatabaseToReport.MapAsync(ContextGuid, pardakht);
                }
                catch (Exception exp)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                    return null;
                }
            }
        }
        /// <summary>
        /// This class reads straight from the database and keeps no cache; this method and the two
        /// after it throw NotSupportedException.
        /// </summary>
        public Task Add2CacheAsync(PardakhtBusiness item, string tranName)
        {
            throw new NotSupportedException();
        }

        public Task ClearCachedItemAsync(Guid guid, string tranName)
        {
            throw new NotSupportedException();
        }

        public Task ClearCachedAsync(string tranName)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Performs the same load as GetAsync, after the disposed check.
        /// </summary>
        public Task<PardakhtBusiness> GetFromDbAsync(Guid guid, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            return GetAsync(guid, tranName);
        }

        /// <summary>
        /// A single MapperClass instance serves all three mapping directions; the three properties
        /// below expose it through each of its interfaces.
        /// </summary>
        private MapperClass Mapper { get; set; }
        public IItemAsyncMapper<EntityCache.Entities.Pardakht, PardakhtReportBusiness> MapFromDatabaseToReport => Mapper;
        public IItemAsyncMapper<EntityCache.Entities.Pardakht, PardakhtBusiness> MapFromDatabase => Mapper;
        public IItemAsyncMapper<PardakhtBusiness, EntityCache.Entities.Pardakht> MapToDatabase => Mapper;

        /// <summary>
        /// Converts between the Pardakht table row, PardakhtBusiness and PardakhtReportBusiness,
        /// using the child repositories' own mappers for the nested detail lists. It holds the same
        /// child repository instances as the outer class.
        /// </summary>
        private class MapperClass : IItemAsyncMapper<PardakhtBusiness, EntityCache.Entities.Pardakht>, IItemAsyncMapper<EntityCache.Entities.Pardakht, PardakhtBusiness>, IItemAsyncMapper<EntityCache.Entities.Pardakht, PardakhtReportBusiness>
        {
            private PardakhtBankPersistenceRepository _pardakhtBankRepo;
            private PardakhtCheckMPersistanceRepository _pardakhtCheckMRepo;
            private PardakhtCheckShPersistanceRepository _pardakhtCheckShRepo;
            private Sanad_DetPersistanceRepository _pardakhtEnteghalShRepo;
            private PardakhtNaghdPersistenceRepository _pardakhtNaghdRepo;

            public MapperClass(PardakhtCheckMPersistanceRepository pardakhtCheckMRepo,
                PardakhtCheckShPersistanceRepository pardakhtCheckShRepo,
                Sanad_DetPersistanceRepository pardakhtEnteghalRepo, PardakhtBankPersistenceRepository pardakhtbankRepo, PardakhtNaghdPersistenceRepository pardakhtNaghRepo)
            {
                try
                {
                    _pardakhtCheckShRepo = pardakhtCheckShRepo;
                    _pardakhtEnteghalShRepo = pardakhtEnteghalRepo;
                    _pardakhtBankRepo = pardakhtbankRepo;
                    _pardakhtCheckMRepo = pardakhtCheckMRepo;
                    _pardakhtNaghdRepo = pardakhtNaghRepo;
                    
                }
                catch (Exception e)
                {
                    Serilog.Log.Error(e, "");
                }
            }

            /// <summary>
            /// Fills a table row from a business object, creating the row when none is given; a
            /// null source returns null. FullName, Id2 and the two account values come from async
            /// getters on the business object with EnSystem.Acc, and each detail list is mapped
            /// into a copy of the row's current list. If any step throws, the error is logged and
            /// the row is returned as filled so far rather than null, so a caller such as SaveAsync
            /// still receives a row.
            /// </summary>
            public async Task<EntityCache.Entities.Pardakht> MapAsync(string contextGuid, PardakhtBusiness source, EntityCache.Entities.Pardakht destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return null;
                    }
                    if (destination == null)
                    {
                        destination = new EntityCache.Entities.Pardakht();
                    }
                    destination.AndroidIme = source.AndroidIme;
                    destination.FullName = await source.GetFullNameAsync(EnSystem.Acc, tranName);
                    destination.CpuSerial = source.CpuSerial;
                    destination.Date = source.Date;
                    destination.DateSabt = source.DateSabt;
                    destination.Description = source.Description;
                    destination.HddSerial = source.HddSerial;
                    destination.Id2 = await source.GetId2Async();
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.UserGuid = source.UserGuid;
                    destination.Ip = source.Ip;
                    destination.IsRead = source.IsRead;
                    destination.LkSerial = source.LkSerial;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.SanadNo = source.SanadNo;
                    destination.SanadSt = source.SanadSt;
                    destination.Sum = source.Sum;
                    destination.SumCheckM = source.SumCheckM;
                    destination.SumCheckSh = source.SumCheckSh;
                    destination.SumEnteghal = source.SumEnteghal;
                    destination.SumBank = source.SumBank;
                    destination.SumNaghd = source.SumNaghd;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.AfterAccount = await source.GetAfterAccountAsync(EnSystem.Acc, token, tranName);
                    destination.BeforeAccount = await source.GetBeforeAccountAsync(EnSystem.Acc, token, tranName);
                    destination.IsTemp = source.IsTemp;
                    destination.Bank = await _pardakhtBankRepo.MapToDatabase.MapListAsync(contextGuid, source.Bank, destination.Bank.ToList());
                    destination.CheckM = await _pardakhtCheckMRepo.MapToDatabase.MapListAsync(contextGuid, source.CheckM, destination.CheckM.ToList());
                    destination.CheckSh = await _pardakhtCheckShRepo.MapToDatabase.MapListAsync(contextGuid, source.CheckSh, destination.CheckSh.ToList());
                    destination.Naghd = await _pardakhtNaghdRepo.MapToDatabase.MapListAsync(contextGuid, source.Naghd, destination.Naghd.ToList());
                    destination.Enteghal = await _pardakhtEnteghalShRepo.MapToDatabase.MapListAsync(contextGuid, source.Enteghal, destination.Enteghal.ToList());
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryStatus = source.DeliveryStatus;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }

                return destination;
            }

            /// <summary>
            /// Fills a business object from a table row, creating one with the context Guid when
            /// none is given, and sets ContextGuid even on an object passed in. SetTafsilGuidAsync
            /// is awaited with EnSystem.Acc, and the five nested lists go through the child mappers
            /// and are appended with AddRangeToDetList. As in the other direction, an exception is
            /// logged and the partly filled object is returned.
            /// </summary>
            public async Task<PardakhtBusiness> MapAsync(string contextGuid, EntityCache.Entities.Pardakht source, PardakhtBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return null;
                    }
                    if (destination == null)
                    {
                        destination = new PardakhtBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.AndroidIme = source.AndroidIme;
                    destination.CpuSerial = source.CpuSerial;
                    destination.Date = source.Date;
                    destination.DateSabt = source.DateSabt;
                    destination.Description = source.Description;
                    destination.HddSerial = source.HddSerial;
                    destination.SetId2(source.Id2);
                    destination.MoeinGuid = source.MoeinGuid;
                    await destination.SetTafsilGuidAsync(source.TafsilGuid, EnSystem.Acc, token, tranName);
                    destination.UserGuid = source.UserGuid;
                    destination.Ip = source.Ip;
                    destination.IsRead = source.IsRead;
                    destination.LkSerial = source.LkSerial;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.SanadNo = source.SanadNo;
                    destination.SanadSt = source.SanadSt;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.SetAfterAccount(source.AfterAccount);
                    destination.SetBeforeAccount(source.BeforeAccount);
                    destination.IsTemp = source.IsTemp;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryStatus = source.DeliveryStatus;
                    
                    destination.AddRangeToDetList(await _pardakhtCheckMRepo.MapFromDatabase.MapListAsync(contextGuid, source.CheckM, destination.CheckM.ToList()));
                    destination.AddRangeToDetList(await _pardakhtCheckShRepo.MapFromDatabase.MapListAsync(contextGuid, source.CheckSh, destination.CheckSh.ToList()));
                    destination.AddRangeToDetList(await _pardakhtNaghdRepo.MapFromDatabase.MapListAsync(contextGuid, source.Naghd, destination.Naghd.ToList()));
                    destination.AddRangeToDetList(await _pardakhtBankRepo.MapFromDatabase.MapListAsync(contextGuid, source.Bank, destination.Bank.ToList()));
                    destination.AddRangeToDetList(await _pardakhtEnteghalShRepo.MapFromDatabase.MapListAsync(contextGuid, source.Enteghal, destination.Enteghal.ToList()));
                    destination.Source = source.Source;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }

                return destination;
            }

            /// <summary>
            /// Copies stored values only, renaming some on the way: Date becomes DateM, UserGuid
            /// becomes CashierGuid, SumBank becomes SumHavale, and the CheckM and CheckSh sums
            /// become SumChequeM and SumChequeSh. No detail lists are mapped and nothing is
            /// awaited, so the result depends only on the row's own data.
            /// </summary>
            public async Task<PardakhtReportBusiness> MapAsync(string contextGuid, EntityCache.Entities.Pardakht source, PardakhtReportBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return null;
                    }
                    if (destination == null)
                    {
                        destination = new PardakhtReportBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.AndroidIme = source.AndroidIme;
                    destination.CpuSerial = source.CpuSerial;
                    destination.DateM = source.Date;
                    destination.DateSabt = source.DateSabt;
                    // The report row computes DateSh (and Sum) from its own fields.
                    destination.Description = source.Description;
                    destination.HddSerial = source.HddSerial;
                    destination.Id2 = source.Id2;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.CashierGuid = source.UserGuid;
                    destination.Ip = source.Ip;
                    destination.IsRead = source.IsRead;
                    destination.LkSerial = source.LkSerial;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.SanadNo = source.SanadNo;
                    destination.SanadSt = (short)source.SanadSt;
                    destination.SumChequeM = source.SumCheckM;
                    destination.SumChequeSh = source.SumCheckSh;
                    destination.SumEnteghal = source.SumEnteghal;
                    destination.SumHavale = source.SumBank;
                    destination.SumNaghd = source.SumNaghd;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.AfterAccount = source.AfterAccount;
                    destination.BeforeAccount = source.BeforeAccount;
                    destination.IsTemp = source.IsTemp;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryStatus = source.DeliveryStatus;
                    destination.Source = source.Source;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }

                return destination;
            }

            public Task<List<EntityCache.Entities.Pardakht>> MapListAsync(string contextGuid, IEnumerable<PardakhtBusiness> source, List<EntityCache.Entities.Pardakht> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                // Each list overload passes the whole list to MapperUtilities.MapListAsync with
                // this instance as the item mapper, so every element goes through the matching
                // MapAsync above; the token argument is not passed on.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<PardakhtBusiness>> MapListAsync(string contextGuid, IEnumerable<EntityCache.Entities.Pardakht> source, List<PardakhtBusiness> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<PardakhtReportBusiness>> MapListAsync(string contextGuid, IEnumerable<EntityCache.Entities.Pardakht> source, List<PardakhtReportBusiness> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task Add2CacheAsync(PardakhtBusiness item, CancellationToken token, string tranName = null) => Add2CacheAsync(item, tranName);
        public Task ClearCachedAsync(CancellationToken token, string tranName = null) => ClearCachedAsync(tranName);
        public Task ClearCachedItemAsync(Guid guid, CancellationToken token, string tranName = null) => ClearCachedItemAsync(guid, tranName);
        public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName = null) => DbCountAsync(status, tranName);
        public Task<List<PardakhtBusiness>> GetAllNotSentAsync(CancellationToken token, string tranName = null) => GetAllNotSentAsync(tranName);
        /// <summary>
        /// Reads every Pardakht row and reduces their Source values to distinct ones in memory. It
        /// has no disposed check and no error handling, so a failure reaches the caller as an
        /// exception.
        /// </summary>
        public async Task<List<ENSource>> GetAllExistingSourceAsync(CancellationToken token, string tranName)
            => (await AsyncConnection.Table<EntityCache.Entities.Pardakht>().ToListAsync()).Select(q => q.Source).Distinct().ToList();
        public Task<PardakhtBusiness> GetAsync(Guid guid, CancellationToken token, string tranName = null) => GetAsync(guid, tranName);
        public Task<PardakhtReportBusiness> GetReportAsync(Guid guid, CancellationToken token, string tranName = null) => GetReportAsync(guid, tranName);
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, short tryCount, CancellationToken token, string tranName = null) => RemoveAsync(item, tryCount, tranName);
        public Task<ReturnedSaveFuncInfo> SaveAsync(PardakhtBusiness item, short tryCount, CancellationToken token, string tranName = null) => SaveAsync(item, tryCount, tranName);
        public Task<PardakhtBusiness> GetFromDbAsync(Guid guid, CancellationToken token, string tranName = null) => GetFromDbAsync(guid, tranName);
        public Task<Guid> Id2ToGuidAsync(int id2, CancellationToken token, string tranName = null) => Id2ToGuidAsync(id2, tranName);
        public Task<int> NextId2Async(CancellationToken token, string tranName = null) => NextId2Async(tranName);
        /// <summary>
        /// The EnSystem value and the token are not passed on; this overload saves in the same way
        /// as SaveAsync(item, tryCount, tranName).
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(PardakhtBusiness item, EnSystem system, short tryCount = 0, CancellationToken token = default, string tranName = "") => SaveAsync(item, tryCount, tranName);

        /// <summary>
        /// Sets the accounting document number of one payment.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid, int sanadNo, CancellationToken token, string tranName = null)
            => ExecuteUpdateAsync("UPDATE Pardakht SET SanadNo = ? WHERE Guid = ?", token, sanadNo, guid);

        /// <summary>
        /// Writes the customer's new name on every payment of the account.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateCustomerFullNameAsync(Guid tafsilGuid, string name, CancellationToken token = default, string tranName = "")
            => ExecuteUpdateAsync("UPDATE Pardakht SET FullName = ? WHERE TafsilGuid = ?", token, name ?? "", tafsilGuid);

        /// <summary>
        /// Runs one parameterised statement under the semaphore; the args fill the ? placeholders
        /// in order, so SetSanadNoAsync binds sanadNo and then guid, and a null name from
        /// UpdateCustomerFullNameAsync has already become an empty string. Cancellation is rethrown
        /// to the caller, while any other error is logged and returned in ret with no retry. An
        /// UPDATE that matches no row still returns success, because the affected-row count is not
        /// read.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> ExecuteUpdateAsync(string query, CancellationToken token, params object[] args)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // The wait comes before the inner try, so a cancelled wait skips the Release and
                // goes straight to the rethrow below.
                await Locks.DbSemaphore.WaitAsync(token);
                try
                {
                    await AsyncConnection.ExecuteAsync(query, args);
                }
                finally
                {
                    Locks.DbSemaphore.Release();
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

    }
}
