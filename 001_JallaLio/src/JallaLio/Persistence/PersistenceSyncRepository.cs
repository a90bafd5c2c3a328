/*
 * Keeps the server-sync status of stored records of type U up to date, each found by its Guid in
 * an Entity Framework context fetched by transaction name. The save-result, status and delivery
 * methods change fields and mark the entity updated, but nothing here saves the changes. Most of
 * them turn two known cancellation or closed-connection messages into a thrown
 * OperationCanceledException, while other errors are logged and put in the returned result.
 * GetAllNotSentAsync lists the Guids still in ClientSending, which is the state a failed save
 * result puts a record back into. Dispose releases the shared dbContext once.
 */
using JallaLio.Model;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence
{
    /// <typeparam name="T">SendObject Server Object</typeparam>
    /// <typeparam name="U">LastSyncSave Server Object</typeparam>
public abstract class PersistenceSyncRepository<T, U> : PersistenceRepository<T, U>, ISyncRepository<T> where T : class, IHasJustGuid, IDeliverableEntity, IHasContext where U : class, IHasJustGuid, IDeliverableEntity, new()
    {
        internal PersistenceSyncRepository(ContextHolder db)
            : base(db)
        {
           
        }
        /// <summary>
        /// Set before the context is disposed, so a later call returns at once, even if the first
        /// disposal threw and was only logged.
        /// </summary>
        private bool _isDisposed;
        public virtual void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                dbContext?.Dispose();
                dbContext = null;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

        }



        /// <summary>
        /// A missing tranName throws before any work starts. If getting the context fails, that
        /// exception reaches the caller, because it happens outside the try.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            Model.BaseModelContext Context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    // This check is inside the try, so cancellation here comes back in the result
                    // and is not thrown.
                    token.ThrowIfCancellationRequested();

                    // Find checks entities the context already tracks before it queries the
                    // database.
                    var temp = Context.Set<U>().Find(item.Guid);

                    // An unknown Guid is not an error here and gives back an empty result.
                    if (temp == null)
                        return ret;

                    temp.HostRefrenced = item.HostRefrenced;
                    // A rejected save moves the record back to ClientSending, so
                    // GetAllNotSentAsync lists it again. For example, SaveResultStatus false on a
                    // record that was ServerAccepted makes it ClientSending.
                    temp.ServerStatus = item.SaveResultStatus ? ServerStatusForClient.ServerAccepted : ServerStatusForClient.ClientSending;
                    temp.DeliveryMessage = item.Message;
                    temp.DeliveryShortMessage = item.Shortmessage;

                    // This only marks the entity as modified. Nothing in this method calls
                    // SaveChanges.
                    Context.Update(temp);
                }
                catch (OperationCanceledException ex)
                {
                    ret.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    // Only these two message texts become a thrown cancellation. Any other
                    // exception is logged and returned in ret.
                    if (ex.Message.Contains("Operation cancelled by user.")
                       || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        public virtual async Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, CancellationToken token, string tranName)
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    // The cast is inside the try, so a context of another type ends up in the
                    // result as a logged error. This method checks neither tranName nor the token.
                    Acc_ModelContext Context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    // Like SetSaveResult and SetDeliveryAsync, this looks up U, but a missing
                    // record is reported as an error in the result instead of an
                    // empty success.
                    var tempDel = Context.Find<U>(guid);
                    if (tempDel == null)
                        throw new Exception($"Object not found \r\n ObjectGuid:{guid}");

                    tempDel.ServerStatus = status;
                    Context.Update(tempDel);
                }
                catch (OperationCanceledException ex)
                {
                    ret.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.")
                       || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// A cancelled token, an empty tranName or a null del throws here, before the try. A
        /// cancellation seen after the context is fetched is returned as an error instead.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, string tranName)
        {
            token.ThrowIfCancellationRequested();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName is null!! tranName");
            if (del is null)
                throw new ArgumentNullException("Delivery is null!! del");
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    BaseModelContext Context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    if (token.IsCancellationRequested)
                       return ret.AddErrorTokenIsCancelled();
                    // Unlike Find, this always sends a query to the database, and it passes the
                    // token so the query can be cancelled.
                    var dedel = await Context.Set<U>().Where(x => x.Guid == del.Guid).FirstOrDefaultAsync(token).ConfigureAwait(false);
                    if (dedel is null)
                        return ret;

                    // true gives ClientReceived and false gives ReceivedInClientFailed, so both
                    // outcomes are stored as a delivery answer.
                    dedel.ServerStatus = del.DeliveryStatus ? ServerStatusForClient.ClientReceived : ServerStatusForClient.ReceivedInClientFailed;

                    // This is local time, not UTC.
                    dedel.DeliveryDate = DateTime.Now;
                    dedel.DeliveryId = del.DeliveryId;
                    dedel.DeliveryMessage = del.Message;
                    dedel.DeliveryShortMessage = del.ShortMessage;

                    Context.Update(dedel);
                }
                catch (OperationCanceledException ex)
                {
                    ret.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.")
                          || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);

                }
                return ret;
            }
            
        }
        // The interface's forms: tryCount is taken and not used, as this layer does not retry.
        public virtual Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, short tryCount, string tranName = "") => SetSaveResult(item, token, tranName);
        public virtual Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "") => SetDeliveryAsync(del, token, tranName);
        /// <summary>
        /// Returns null, not an empty list, when anything fails before the list is built, so
        /// callers must check for null.
        /// </summary>
        public virtual async Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            List<Guid> retObject = null;
            using (var monitor = new JaegerMonitor())
            {
                BaseModelContext Context = null;
                try
                {
                    var ret = new ReturnedSaveFuncInfo();
                    // A cancellation here, or in Task.Run, has a message that the check below does
                    // not match, so it is logged and gives null.
                    token.ThrowIfCancellationRequested();
                    Context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    // GetAllAsync reads in the transaction's context, found by its name.
                    retObject = await Task.Run(async () =>
                    {
                        var result = await GetAllAsync(token, tranName).ConfigureAwait(false);

                        // Only ClientSending rows count as not sent. Accepted, received or
                        // failed-delivery rows are left out.
                        return result.Where(x => x.ServerStatus == ServerStatusForClient.ClientSending).Select(x => x.Guid)
                          .ToList();
                    }, token).ConfigureAwait(false);


                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.")
                        || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);

                }
                finally
                {
                    // With no transaction name, the context fetched here is disposed. A context
                    // fetched under a name is left open.
                    if (string.IsNullOrEmpty(tranName) && Context != null)
                        await Context.DisposeAsync().ConfigureAwait(false);
                }
                return retObject;
            }
        }

    }
}
