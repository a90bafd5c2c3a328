/*
 * Loads, saves and removes the phone numbers that belong to a phone book master record, converting
 * each between the business object PhoneBookNumbersBusiness and the database row PhoneBookNumber.
 * Every database operation first gets an Acc_ModelContext by transaction name from the base
 * class's dbContext holder. One nested mapper instance serves as both MapToDatabase and
 * MapFromDatabase. SaveRangeAsync calls SaveAsync for each item, RemoveRangeAsync removes all rows
 * of one master, and GetAllAsync loads a master's rows and attaches them to that master. After
 * Dispose clears the mapper, both mapping properties return null.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.PhoneBook;
using EntityCache.Core.Repository.Accounting.PhoneBook;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.PhoneBook;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.PhoneBookClasses
{
    #region PhoneNumberPersistenceRepository
    internal class PhoneBookNumberPersistenceRepository : PersistenceNoGuidRepository<PhoneBookNumbersBusiness, PhoneBookNumber>, IPhoneBookNumberRepository
    {
        #region Properties & ctor

        /// <summary>
        /// Set once by Dispose so that a second Dispose call returns at once; GetAllAsync checks it
        /// and throws ObjectDisposedException.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Both mapping directions return the same nested mapper instance, which implements both
        /// generic interfaces.
        /// </summary>
        public override IItemAsyncMapper<PhoneBookNumber, PhoneBookNumbersBusiness> MapFromDatabase
        { get { return Mapper; } }
        public override IItemAsyncMapper<PhoneBookNumbersBusiness, PhoneBookNumber> MapToDatabase
        { get { return Mapper; } }

        /// <summary>
        /// Dispose sets this to null, so MapToDatabase and MapFromDatabase both return null after
        /// disposal.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public PhoneBookNumberPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        #endregion Properties & ctor

        #region Methods

        #region Dispose

        /// <summary>
        /// Dispose can be called more than once. The flag is set before base.Dispose runs, so a
        /// repeated call returns early even if the first call failed partway. Exceptions are logged
        /// and not rethrown.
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
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion Dispose

        #region Save Block

        /// <summary>
        /// A null item returns an empty result without touching the database. Cancellation passes
        /// straight through. Any other exception is logged, recorded in the result and then
        /// rethrown, so callers see the failure.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(PhoneBookNumbersBusiness item, CancellationToken token, string tranName)
        {
            using (JaegerMonitor monitor = new("SaveAsync"))
            {
                var ret = new ReturnedSaveFuncInfo();
                if (item == null)
                    return ret;


                try
                {
                    Acc_ModelContext db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    // No destination row is passed, so the mapper creates a new PhoneBookNumber
                    // and copies MasterGuid, Title and Number into it.
                    var dbItem = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                    // The mapped row is handed to AddOrUpdateAsync together with its MasterGuid
                    // and Number, and whatever that call returns is merged into the result.
                    ret.AddReturnedValue(await db.AddOrUpdateAsync(dbItem,
                                                     dbItem.MasterGuid, dbItem.Number).ConfigureAwait(false));
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, "", "SaveAsync");
                    ret.AddReturnedValue(ex, "", "SaveAsync");
                    throw;
                }

                return ret;
            }
        }


        /// <summary>
        /// Items are saved one by one, in order, through SaveAsync. Because SaveAsync rethrows, the
        /// first failing item stops the loop. Here that exception, cancellation included, is logged
        /// and recorded in the result, not rethrown, and any later items are not saved. For
        /// example, with three items where the second fails, only the first is saved and the result
        /// carries the second item's error.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PhoneBookNumbersBusiness> items, CancellationToken token, string tranName)
        {
            using (JaegerMonitor monitor = new("SaveRangeAsync"))
            {
                var ret = new ReturnedSaveFuncInfo();

                if (items == null)
                    return ret;


                try
                {
                    if (items != null && items.Any())
                    {
                        foreach (var item in items)
                            ret.AddReturnedValue(await SaveAsync(item, token, tranName).ConfigureAwait(false));
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex, "", "SaveRangeAsync");
                }

                return ret;
            }
        }

        /// <summary>
        /// A transaction name is required: a null or empty tranName throws ArgumentNullException
        /// before any context is fetched.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid masterGuid, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using (JaegerMonitor monitor = new("RemoveRangeAsync"))
            {
                var ret = new ReturnedSaveFuncInfo();

                try
                {
                    Acc_ModelContext context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    // Selects every row whose MasterGuid matches, which may be none.
                    var dbItems = context.PhoneBookNumbers.Where(x => x.MasterGuid == masterGuid);
                    if (dbItems != null && dbItems.Any())
                    {
                        // RemoveRange marks the matched rows as deleted in the context. They are
                        // deleted from the database only when that context's changes are saved,
                        // which does not happen in this method.
                        context.PhoneBookNumbers.RemoveRange(dbItems);
                    }
                }
                catch (System.Threading.ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, "", "RemoveRangeAsync");
                    ret.AddReturnedValue(ex, "", "RemoveRangeAsync");
                }

                return ret;
            }
        }
        #endregion Save Block

        #region Get Data

        /// <summary>
        /// Fills the given master with its stored numbers. The master must not be null, because its
        /// Guid is read directly. If tranName is empty, this call owns the context and disposes it
        /// in the finally block. Otherwise the context belongs to the transaction and is left open.
        /// </summary>
        public async Task GetAllAsync(PhoneBookBusiness master, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using (JaegerMonitor monitor = new("GetAllAsync"))
            {
                // The context is fetched outside the try block, so a failure here is neither
                // logged nor translated below.
                Acc_ModelContext context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    var t = context.PhoneBookNumbers.Where(x => x.MasterGuid == master.Guid);
                    if (t != null && t.Any())
                    {
                        foreach (var item in t)
                        {
                            // For each row, a new business object is created from the factory for
                            // this master and filled by the mapper, since the database-to-business
                            // mapping expects a destination to be passed in. For example, a master
                            // with three matching rows leads to three factory calls and three
                            // mapped objects.
                            var address = await MapFromDatabase.MapAsync(ContextGuid, item, await PhoneBookNumbersBusiness.GetFactoryAsync(ContextGuid, master, token).ConfigureAwait(false), tranName, token).ConfigureAwait(false);
                            // Each mapped number is added to the master in the order the query
                            // returns the rows.
                            await master.AddDetailNumbersListAsync(address).ConfigureAwait(false);
                        }
                    }
                }
                catch (ThreadAbortException) { throw; }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // These two error messages are turned into OperationCanceledException, so a
                    // cancelled or closed connection reaches callers as cancellation and is not
                    // logged. All other exceptions are logged and rethrown.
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
                    // An empty transaction name means the context was created for this call alone,
                    // so it is disposed even when an exception is thrown.
                    if (String.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        #endregion Get Data

        #endregion Methods

        /// <summary>
        /// Copies MasterGuid, Title and Number in both directions. Only the business-to-database
        /// direction creates a destination when none is given.
        /// </summary>
        private class mapper : IItemAsyncMapper<PhoneBookNumbersBusiness, PhoneBookNumber>, IItemAsyncMapper<PhoneBookNumber, PhoneBookNumbersBusiness>
        {
            public Task<PhoneBookNumber> MapAsync(string contextGuid,
                                                PhoneBookNumbersBusiness source,
                                                PhoneBookNumber destination = null,
                                                string tranName = "",
                                                CancellationToken token = new CancellationToken())
            {
                using (JaegerMonitor monitor = new("MapAsync"))
                {
                    try
                    {
                        // A null source always maps to a null row.
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        if (destination == null)
                        {
                            // When no destination row is supplied, as in SaveAsync, a new row is
                            // created here. If a row is supplied, it is overwritten in place.
                            destination = new PhoneBookNumber();
                        }
                        destination.MasterGuid = source.MasterGuid;
                        destination.Title = source.Title;
                        destination.Number = source.Number;

                        return Task.FromResult(destination);
                    }
                    catch (OperationCanceledException) { throw; }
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
            }

            /// <summary>
            /// Expects the caller to supply the destination, as GetAllAsync does with a
            /// factory-created object. The three data fields are copied, and the business object
            /// also receives the contextGuid.
            /// </summary>
            public Task<PhoneBookNumbersBusiness> MapAsync(string contextGuid,
                                                PhoneBookNumber source,
                                                PhoneBookNumbersBusiness destination = null,
                                                string tranName = "",
                                                CancellationToken token = new CancellationToken())
            {
                using (JaegerMonitor monitor = new("MapAsync"))
                {
                    if (destination == null)
                        new ArgumentNullException("Please Pass New Destination");

                    try
                    {
                        // A null source returns null, ignoring any destination that was passed in.
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }
                        destination.ContextGuid = contextGuid;
                        destination.MasterGuid = source.MasterGuid;
                        destination.Title = source.Title;
                        destination.Number = source.Number;

                        return Task.FromResult(destination);
                    }
                    catch (OperationCanceledException) { throw; }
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
            }

            /// <summary>
            /// List conversions are delegated to MapperUtilities, which is passed this mapper as
            /// the per-item converter.
            /// </summary>
            public Task<List<PhoneBookNumber>> MapListAsync(string contextGuid,
                                                IEnumerable<PhoneBookNumbersBusiness> source,
                                                List<PhoneBookNumber> destination = null,
                                                string tranName = "",
                                                CancellationToken token = new CancellationToken())
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            /// <summary>
            /// Same delegation as above, for the database-to-business direction.
            /// </summary>
            public Task<List<PhoneBookNumbersBusiness>> MapListAsync(string contextGuid,
                                                IEnumerable<PhoneBookNumber> source,
                                                List<PhoneBookNumbersBusiness> destination = null,
                                                string tranName = "",
                                                CancellationToken token = new CancellationToken())
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }


    #endregion PhoneNumberPersistenceRepository
}
