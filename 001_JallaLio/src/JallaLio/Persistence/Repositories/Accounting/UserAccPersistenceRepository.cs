/*
 * Stores and loads user account records through an Entity Framework context, mapping between the
 * `UserAccBusiness` business object and the `UserAcc` database row with the nested `mapper`. Each
 * data method gets its context from `dbContext.GetContextAsync(tranName)`. With an empty
 * transaction name the context belongs to that call alone and is disposed in `finally`; with a
 * name it belongs to the named transaction and stays open. Save and sync-result methods insist on
 * a transaction name. Sync support pairs `GetAllNotSentAsync`, which lists users with pending
 * rows, with `SetSaveResult`, which writes the server's answer back onto the user row and the
 * user's cashier rows.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Cache.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.Access;
using PacketParser.Access.Activation;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
   /// <summary>
   /// Repository for user accounts; one nested mapper instance serves both mapping directions, and
   /// most data methods translate two connection or cancellation error messages into
   /// `OperationCanceledException`.
   /// </summary>
   internal class UserAccPersistenceRepository : PersistenceSyncRepository<UserAccBusiness, UserAcc>, IUserAccRepository
    {

        /// <summary>
        /// Both flags are fixed to true for this entity; the mapper copies `Status` and `Modified`
        /// in both directions to match.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// Both directions return the same `Mapper` instance, so after `Dispose` sets it to null
        /// these properties return null as well.
        /// </summary>
        public override IItemAsyncMapper<UserAcc, UserAccBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<UserAccBusiness, UserAcc> MapToDatabase => Mapper;

        mapper Mapper { get; set; } = new mapper();


        public UserAccPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        #region Get
        public async Task<UserAccBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            using (this.TraceMonitor())
            {
                // The cast assumes the context holder hands out an `Acc_ModelContext`; any other
                // context type fails here, before the `try`, so the `finally` disposal does not
                // run for it.
                var context = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);


                try
                {
                    
                    {

                        // Lookup by `Guid`; a missing row returns null before mapping is
                        // attempted.
                        var item = await context.UserAcc.FirstOrDefaultAsync(x => x.Guid == guid, token).ConfigureAwait(false);
                        if (item == null)
                            return null;

                        var ret = await MapFromDatabase.MapAsync(this.ContextGuid, item,
                            tranName: tranName, token: token).ConfigureAwait(false);



                        return ret;
                    }

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {

                    // These two messages are rethrown as `OperationCanceledException`, so callers
                    // handle a user cancel and a closed connection the same way as token
                    // cancellation; any other error is logged and rethrown unchanged.
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // Only a context opened without a transaction name is owned by this call; a
                    // named transaction's context must survive for later calls in the same
                    // transaction.
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        public async Task<UserAccBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            using (this.TraceMonitor())
            {
                var context = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                try
                {
                    {

                        // No null check follows: when no row has this name, `item` is null and the
                        // read-side mapper turns it into a null result.
                        var item = await context.UserAcc.FirstOrDefaultAsync(x => x.Name == name, token).ConfigureAwait(false);

                        var ret = await MapFromDatabase.MapAsync(this.ContextGuid, item,
                            tranName: tranName, token: token).ConfigureAwait(false);



                        return ret;
                    }

                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {

                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Lookup by the numeric `Id`; as with the name lookup, a missing row maps to null through
        /// the mapper.
        /// </summary>
        public async Task<UserAccBusiness> GetAsync(Int16 id, CancellationToken token, string tranName)
        {
            using (this.TraceMonitor())
            {

                var context = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    {
                        var item = await context.UserAcc.FirstOrDefaultAsync(x => x.Id == id, token).ConfigureAwait(false);

                        var ret = await MapFromDatabase.MapAsync(this.ContextGuid, item,
                            tranName: tranName, token: token).ConfigureAwait(false);


                        return ret;
                    }


                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {

                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        #endregion

        #region GetAll
        #endregion
        /// <summary>
        /// Loads every `UserAcc` row and maps the whole list to business objects; error handling
        /// and context ownership follow the same pattern as the single-item lookups.
        /// </summary>
        public override async Task<IEnumerable<UserAccBusiness>> GetAllAsync(CancellationToken token, string tranName)
        {
            using (new JaegerMonitor("GetAllAsync", $"PersistenceNoGuidRepository.GetAll_{typeof(UserAccBusiness)}", 60000))
            {
                var context = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    {
                        // The rows are materialized with a synchronous `ToList`, and the token is
                        // not passed to this query, only to the list mapping.
                        var items = context.UserAcc?.ToList();
                        var retItems = await MapFromDatabase.MapListAsync(this.ContextGuid, items,
                            tranName: tranName, token: token).ConfigureAwait(false);

                        return retItems;
                    }


                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        #region Send To Server 
        /// <summary>
        /// Returns the distinct user Guids that still need sending: users whose own row is pending,
        /// plus users who own a pending cashier row.
        /// </summary>
        public override async Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            // Checked before a context is opened, so an already cancelled token costs no database
            // work.
            token.ThrowIfCancellationRequested();
            using (this.TraceMonitor())
            {

                var context = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {

                    {
                        var retItems = new List<Guid>();

                        // A row counts as pending when it is either `NotSent` or `ReadyToSend`;
                        // `SetSaveResult` puts a failed send back into `ReadyToSend`, so failed
                        // rows show up here again.
                        var item1 = await context.UserAcc
                            .Where(x => x.ServerStatus == ServerStatusForClient.NotSent ||
                            x.ServerStatus == ServerStatusForClient.ReadyToSend).ToListAsync(token).ConfigureAwait(false);
                        if (item1 != null && item1.Any())
                        {
                            retItems.AddRange(item1.Select(q => q.Guid).ToList());
                        }

                        item1 = item1 ?? new List<UserAcc>();

                        // Cashier rows contribute their owner's `UserGuid`, not their own key, so
                        // a pending cashier causes the whole user to be resent.
                        var item2 = await context.Cashiers
                            .Where(x => x.ServerStatus == ServerStatusForClient.NotSent ||
                            x.ServerStatus == ServerStatusForClient.ReadyToSend).ToListAsync(token).ConfigureAwait(false);
                        if (item2 != null && item2.Any())
                        {
                            retItems.AddRange(item2.Select(q => q.UserGuid).ToList());
                        }



                        // Example: user A is `NotSent`, and cashiers owned by A and by B are
                        // `ReadyToSend`; the list is A, A, B before `Distinct` and A, B after it.
                        return retItems.Distinct().ToList();
                    }


                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Applies the server's response for one user to the user row and then to every cashier row
        /// with that `UserGuid`, staging the updates on the transaction's context.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse item, CancellationToken token, string tranName)
        {
            // A named transaction is required because the context is never disposed here; its
            // changes must be kept by the caller's transaction.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            var context = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            using (this.TraceMonitor())
            {
                try
                {
                    token.ThrowIfCancellationRequested();
                    // `FindAsync` looks the row up by its key value `item.Guid`; an unknown Guid
                    // returns an empty result and leaves the cashier rows untouched.
                    var dbitem = await context.UserAcc.FindAsync(item.Guid).ConfigureAwait(false);
                    if (dbitem == null)
                        return ret;
                    dbitem.HostRefrenced = item.HostRefrenced;
                    // A successful save marks the row `Sent`; a failed one marks it `ReadyToSend`,
                    // which keeps it in the next `GetAllNotSentAsync` list.
                    dbitem.ServerStatus = item.SaveResultStatus ? ServerStatusForClient.Sent : ServerStatusForClient.ReadyToSend;
                    dbitem.DeliveryMessage = item.Message;
                    dbitem.DeliveryShortMessage = item.Shortmessage;
                    context.UserAcc.Update(dbitem);

                    // The cashier rows get the same host reference, status and delivery messages
                    // as their user, so user and cashiers stay in step.
                    var pr = await context.Cashiers.Where(q => q.UserGuid == item.Guid).ToListAsync(token).ConfigureAwait(false);
                    if (pr == null || !pr.Any())
                    {
                        return ret;
                    }
                    foreach (var prItem in pr)
                    {
                        prItem.HostRefrenced = item.HostRefrenced;
                        prItem.ServerStatus = item.SaveResultStatus ? ServerStatusForClient.Sent : ServerStatusForClient.ReadyToSend;
                        prItem.DeliveryMessage = item.Message;
                        prItem.DeliveryShortMessage = item.Shortmessage;
                        context.Cashiers.Update(prItem);
                    }
                }

                catch (OperationCanceledException e)
                {
                    // Here, unlike the read methods, cancellation is recorded in the result and
                    // not rethrown.
                    ret.AddReturnedValue(e);
                }
                catch (Exception ex)
                {

                    // The two known messages still escape as `OperationCanceledException`; any
                    // other error is logged and recorded in the result, not thrown.
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }

        }
        #endregion


        /// <summary>
        /// Maps one business object to a row and adds or updates it on the transaction's context,
        /// keyed by its Guid.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(UserAccBusiness item, CancellationToken token, string tranName)
        {

            // A transaction name is required because the context is left open for the caller's
            // transaction to complete.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            using (this.TraceMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                try
                {
                    var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);



                    // A null item is accepted and returns an empty result.
                    if (item == null)
                        return ret;

                    // The write-side mapper also encrypts the access data into `UserAccessStr` and
                    // `DepartmentAccess`.
                    var refitem = await MapToDatabase.MapAsync(this.ContextGuid, item, token: token, tranName: tranName).ConfigureAwait(false);


                    // The add-or-update outcome is merged into the returned result.
                    ret.AddReturnedValue(await context.AddOrUpdateAsync(refitem, refitem.Guid).ConfigureAwait(false));


                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // The failing item is logged as JSON, recorded in the result and then
                    // rethrown, so callers see both the exception and the logged data.
                    WebErrorLog.Instance.StartLog(ex, $"Data:{item.ToStringJson()}");
                    ret.AddReturnedValue(ex);
                    throw;
                }

                return ret;
            }

        }



        /// <summary>
        /// Saves the items one after another through `SaveAsync` within the same named transaction.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<UserAccBusiness> items, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            using (this.TraceMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                try
                {


                    // Because `SaveAsync` rethrows, the first failure ends the loop; items before
                    // it stay staged on the context, and later items are not attempted.
                    foreach (var item in items)
                    {
                        ret.AddReturnedValue(await SaveAsync(item, token, tranName).ConfigureAwait(false));
                    }


                }
                catch (Exception ex)
                {
                    // Any exception, cancellation included, is logged and added to the result
                    // instead of being thrown.
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }




        }





        #region IDisposable Support

        /// <summary>
        /// Guards `Dispose` so that it runs its release steps once.
        /// </summary>
        public bool IsDisposed { get; private set; } = false;


        /// <summary>
        /// If any child has some data this member should be override in child.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                // A second call returns at once, so the base `Dispose` is not run twice.
                if (IsDisposed)
                    return;

                IsDisposed = true;
                // Releases the mapper; from here on `MapFromDatabase` and `MapToDatabase` return
                // null.
                Mapper = null;

                base.Dispose();


            }


            catch (Exception ex)
            {
                // Errors during disposal are logged and swallowed, so `Dispose` does not throw.
                WebErrorLog.Instance.StartLog(ex);
            }

        }
        #endregion

        #region Mapper

        /// <summary>
        /// Maps in both directions between `UserAccBusiness` and `UserAcc`. The access levels are
        /// encrypted and decrypted with the record's own Guid string as the key, so a row can be
        /// read back only under the Guid it was written with.
        /// </summary>
        class mapper : IItemAsyncMapper<UserAccBusiness, UserAcc>, IItemAsyncMapper<UserAcc, UserAccBusiness>
        {

            /// <summary>
            /// Builds a database row from a business object, reusing `destination` when given; null
            /// text fields are stored as empty strings.
            /// </summary>
            public Task<UserAcc> MapAsync(string contextGuid, UserAccBusiness source, UserAcc destination = default, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source yields a null result, whatever `destination` was passed in.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }


                    if (destination == null)
                        destination = new UserAcc();



                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Description = source.Description;
                    // Both a null and an empty description are stored as an empty string.
                    if (string.IsNullOrEmpty(destination.Description))
                        destination.Description = "";
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.UserTime = source.UserTime;




                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    // Null delivery texts and host references become empty strings, so these row
                    // fields never hold null after mapping.
                    destination.DeliveryMessage = source.DeliveryMessage ?? "";
                    destination.DeliveryShortMessage = source.DeliveryShortMessage ?? "";
                    destination.HostRefrenced = source.HostRefrenced ?? "";



                    // Access levels are written as the string from `ToString(false)`, encrypted
                    // with this record's Guid; the read side must decrypt with the same Guid and
                    // parse it with `FromJson<AccessLevel>`.
                    destination.UserAccessStr = source.UserAccess.ToString(false).EncryptData(source.Guid.ToString());

                    // Department access is encrypted the same way and with the same key as the
                    // user access.
                    destination.DepartmentAccess = source.DepartmentAccess.ToString(false).EncryptData(source.Guid.ToString());
                    // `SerializedData` is not taken from the source; a null value is only replaced
                    // with an empty string, and an existing value on a reused destination is kept.
                    if (destination.SerializedData == null)
                        destination.SerializedData = "";
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {

                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }


            /// <summary>
            /// Builds a business object from a database row, decrypting the access levels, and
            /// marks the result as unchanged.
            /// </summary>
            public Task<UserAccBusiness> MapAsync(string contextGuid, UserAcc source, UserAccBusiness destination = default, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }


                    // A new business object is created with the context Guid and the row's Guid; a
                    // destination passed in keeps its own Guid and only gets its `ContextGuid`
                    // set.
                    if (destination == null)
                        destination = new UserAccBusiness(contextGuid, source.Guid);

                    destination.ContextGuid = contextGuid;
                    destination.Modified = source.Modified;
                    destination.Description = source.Description;
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.UserAccess = source.UserAccess;
                    destination.UserTime = source.UserTime;

                    // `UserAccessStr` is always decrypted with the row's Guid and parsed as JSON
                    // into an `AccessLevel`.
                    destination.UserAccess = source.UserAccessStr.DecryptString(source.Guid.ToString()).FromJson<AccessLevel>();
                    // Department access is decrypted only when the column has text; otherwise the
                    // destination keeps whatever department access it already had.
                    if (!string.IsNullOrEmpty(source.DepartmentAccess))
                    {
                        destination.DepartmentAccess = source.DepartmentAccess
                            .DecryptString(source.Guid.ToString()).FromJson<DepartmentAccessLevel>();
                    }



                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;




                    // A freshly loaded object is marked `None`, so a new mapping reads as having
                    // no pending change.
                    destination.ChangeStatus = EntityChangeSt.None;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {

                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// List mapping is handed to `MapperUtilities`, passing this instance as the per-item
            /// mapper; the token argument is not forwarded.
            /// </summary>
            public Task<List<UserAcc>> MapListAsync(string contextGuid, IEnumerable<UserAccBusiness> source, List<UserAcc> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<UserAccBusiness, UserAcc>(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<UserAccBusiness>> MapListAsync(string contextGuid, IEnumerable<UserAcc> source, List<UserAccBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<UserAcc, UserAccBusiness>(source, contextGuid, this, destination, tranName, 20);
            }
        }

        #endregion

    }
}
