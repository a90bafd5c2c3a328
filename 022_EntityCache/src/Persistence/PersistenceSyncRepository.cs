/*
 * Writes server and delivery outcomes onto locally stored SQLite rows of type U and lists the rows
 * that still need sending. Each write method finds a row by Guid, changes its status and message
 * fields, and writes the whole row back with InsertOrReplaceAsync. It does this while holding the
 * shared Locks.DbSemaphore, so it is serialised against other code that takes the same semaphore.
 * The two outcome setters retry a failed attempt after one second by calling themselves with a
 * lower tryCount. Once the retries run out, the error is logged and returned inside a
 * ReturnedSaveFuncInfo.
 */
using EntityCache.Core.Repository;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Linq.Expressions;
using Serilog;
using PacketParser.EventArgs;

namespace EntityCache.Persistence
{
    /// <summary>
    /// U is the stored row type that is read through Table&lt;U&gt;(). Its new() constraint lets
    /// the SQLite library create row instances when it reads them.
    /// </summary>
    public abstract class PersistenceSyncRepository<T,U> : PersistenceRepository<T,U>,ISyncRepository<T> 
        where T:class, IHasJustGuid, IDeliverableEntity, IHasContext 
        where U:class, IHasJustGuid, IDeliverableEntity,new() 
    {
        public PersistenceSyncRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context)
            : base(asyncConnection, context)
        { }

        /// <summary>
        /// Copies a server save response onto the stored row, turning SaveResultStatus into
        /// ServerSuccess or ServerFail. An exception retries while tryCount is at least zero, so
        /// tryCount n gives n+2 attempts: with 0, the first failure retries with -1, and a second
        /// failure is logged. A row that is not stored returns an empty result, the same as a
        /// success.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (var monitor = new JaegerMonitor(nameof(SetSaveResult), 60000))
            {
                ReturnedSaveFuncInfo memberReturn = new ReturnedSaveFuncInfo();
                try
                {
                    // Checking here means a call that is already cancelled does not queue on the
                    // semaphore.
                    if (token.IsCancellationRequested)
                    {
                        return memberReturn.AddErrorTokenIsCancelled();
                    }

                    // WaitAsync is given no token, so a cancellation that arrives during the wait
                    // is only seen by the check that follows.
                    await Locks.DbSemaphore.WaitAsync();
                    try
                    {
                        if (token.IsCancellationRequested)
                        {
                            return memberReturn.AddErrorTokenIsCancelled();
                        }

                        // FirstOrDefaultAsync yields null when no row has this Guid.
                        U TempValue = await this.AsyncConnection.Table<U>().Where(x => x.Guid == item.Guid).FirstOrDefaultAsync();

                        if (TempValue == null)
                        {
                            return memberReturn;
                        }

                        TempValue.HostRefrenced = item.HostRefrenced;
                        TempValue.ServerStatus = item.SaveResultStatus ? ServerStatusForClient.ServerSuccess : ServerStatusForClient.ServerFail;
                        TempValue.DeliveryMessage = item.Message;
                        TempValue.DeliveryShortMessage = item.Shortmessage;
                        // Every column of the row is written back, not only the four fields that
                        // changed above.
                        await this.AsyncConnection.InsertOrReplaceAsync(TempValue);
                    }
                    finally
                    {
                        // Releasing in finally keeps an exception from leaving the semaphore held,
                        // which would block every later caller. It also frees the semaphore before
                        // the retry below tries to take it again.
                        Locks.DbSemaphore.Release();
                    }

                    // A new result object is returned here, so nothing added to memberReturn on
                    // this path reaches the caller.
                    return new ReturnedSaveFuncInfo();


                }
                catch (OperationCanceledException ocex)
                {
                    // A cancellation exception is recorded without retrying or logging.
                    memberReturn.AddReturnedValue(ocex);
                }
                catch (Exception ex)
                {
                    if (tryCount >= 0)
                    {
                        // This delay takes no token, so a cancellation only takes effect on the
                        // retry's own checks.
                        await Task.Delay(1000);
                        return await this.SetSaveResult(item: item, token: token, tryCount: --tryCount, tranName: tranName);
                    }

                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    memberReturn.AddReturnedValue(ex);
                }

                return memberReturn;
            }
        }

        /// <summary>
        /// Records a delivery report on the stored row. DeliveryStatus maps to Success or Fail,
        /// rather than the ServerSuccess or ServerFail values that SetSaveResult uses. Retries,
        /// cancellation and a missing row are handled in the same way as in SetSaveResult.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (var monitor = new JaegerMonitor(nameof(SetDeliveryAsync), 60000))
            {
                ReturnedSaveFuncInfo memberReturn = new ReturnedSaveFuncInfo();
                try
                {
                    if (token.IsCancellationRequested)
                    {
                        return memberReturn.AddErrorTokenIsCancelled();
                    }

                    await Locks.DbSemaphore.WaitAsync();
                    try
                    {
                        if (token.IsCancellationRequested)
                        {
                            return memberReturn.AddErrorTokenIsCancelled();
                        }

                        U TempValue = await this.AsyncConnection.Table<U>().Where(x => x.Guid == del.Guid).FirstOrDefaultAsync();
                        if (TempValue == null)
                        {
                            return memberReturn;
                        }

                        if (del.DeliveryStatus)
                        {
                            TempValue.ServerStatus = ServerStatusForClient.Success;
                        }
                        else
                        {
                            TempValue.ServerStatus = ServerStatusForClient.Fail;
                        }

                        // DateTime.Now stamps the local clock time, not UTC.
                        TempValue.DeliveryDate = DateTime.Now;
                        TempValue.DeliveryId = del.DeliveryId;
                        TempValue.DeliveryMessage = del.Message;
                        TempValue.DeliveryShortMessage = del.ShortMessage;
                        await this.AsyncConnection.InsertOrReplaceAsync(TempValue);
                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();
                    }

                    return memberReturn;
                }
                catch (OperationCanceledException ocex)
                {
                    memberReturn.AddReturnedValue(ocex);
                }
                catch (Exception ex)
                {
                    if (tryCount >= 0)
                    {
                        await Task.Delay(1000);
                        return await this.SetDeliveryAsync(del: del, token: token, tryCount: --tryCount, tranName: tranName);
                    }

                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    memberReturn.AddReturnedValue(ex);
                }

                return memberReturn;

            }
        }

        /// <summary>
        /// Returns the Guids of rows whose status is null or is not one of the four values excluded
        /// below. For example, rows marked Fail or ServerFail are listed again. This method returns
        /// null instead of an empty list when nothing matches or the query throws, so callers must
        /// check for null. It reads without taking the semaphore.
        /// </summary>
        public virtual async Task<List<Guid>> GetAllNotSentAsync(string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (var monitor = new JaegerMonitor(nameof(GetAllNotSentAsync), 60000))
            {
                try
                {
                    // The null test is needed because a null ServerStatus would otherwise drop out
                    // of the not-equal comparisons in the generated SQL.
                    var datalist = await this.AsyncConnection.Table<U>().Where(x => x.ServerStatus == null  ||
                                                                                    (x.ServerStatus != ServerStatusForClient.Success &&
                                                                                     x.ServerStatus != ServerStatusForClient.GoServer &&
                                                                                     x.ServerStatus != ServerStatusForClient.Cancelled &&
                                                                                     x.ServerStatus != ServerStatusForClient.ServerSuccess)).ToListAsync();
                    if (datalist != null && datalist.Count > 0)
                    {
                        return datalist.Select(q => q.Guid).ToList(); ;
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
              
                return null;
            }
        }
        /// <summary>
        /// Sets the server status of one stored item; an item that is not stored is left alone.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, CancellationToken token, string tranName = "")
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var ret = new ReturnedSaveFuncInfo();
            if (token.IsCancellationRequested)
                return ret.AddErrorTokenIsCancelled();
            // Unlike the setters above, this method does not retry and does not check cancellation
            // again after waiting for the semaphore.
            try
            {
                await Locks.DbSemaphore.WaitAsync();
                try
                {
                    U row = await this.AsyncConnection.Table<U>().Where(x => x.Guid == guid).FirstOrDefaultAsync();
                    if (row == null)
                        return ret;
                    row.ServerStatus = status;
                    await this.AsyncConnection.InsertOrReplaceAsync(row);
                }
                finally
                {
                    Locks.DbSemaphore.Release();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            // The same object comes back whether the row was updated or missing, so an empty
            // result does not show which one happened.
            return ret;
        }

        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName = null) => GetAllNotSentAsync(tranName);

    }
}
