/*
 * Stores push notifications in a database and reads them back, converting between business objects
 * and database entities with one nested two-way mapper. Saves run from SaveRangeAsync through
 * SaveAsync, which maps each item and calls AddOrUpdateAsync keyed by the business Guid, always
 * inside a named transaction. Reads take a context from dbContext by transaction name and dispose
 * it themselves only when no name was given. The mapper is reached through the MapFromDatabase and
 * MapToDatabase overrides and is cleared on Dispose. Unexpected errors are logged through
 * WebErrorLog, and two known message texts are turned into OperationCanceledException.
 */
using JallaLio.Entities;
using JallaLio.Entities.Global;
using JallaLio.Model;
using EntityCache.Business.Global;
using EntityCache.Core.Repository.Global;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Global
{
    internal partial class PushNotificationPersistenceRepository : PersistenceRepository<PushNotificationBusiness, PushNotification>, IPushNotificationRepository
    {
        #region Mapper
        /// <summary>
        /// A single instance serves both directions, and each direction copies the same ten fields
        /// by hand, so a new column must be added to both MapAsync methods or it is silently
        /// dropped in one direction.
        /// </summary>
        private class mapper : IItemAsyncMapper<PushNotificationBusiness, PushNotification>, IItemAsyncMapper<PushNotification, PushNotificationBusiness>
        {
            #region Design
            /// <summary>
            /// A null source returns the destination as passed, which may be null. Otherwise the
            /// given destination is filled, or a new entity is created. The work runs synchronously
            /// and is wrapped in a completed task, and token and tranName are not read.
            /// </summary>
            public Task<PushNotification> MapAsync(string contextGuid, PushNotificationBusiness source, PushNotification destination = null, string tranName = "", CancellationToken token = default)
            {
                using (var monitor = new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                            return Task.FromResult<PushNotification>(destination);

                        if (destination == null)
                            destination = new PushNotification();

                        destination.Guid = source.Guid;
                        destination.Date = source.Date;
                        destination.DisplayCount = source.DisplayCount;
                        destination.ExpireDate = source.ExpireDate;
                        destination.Message = source.Message;
                        destination.Title = source.Title;
                        destination.Source = source.Source;
                        destination.Type = source.Type;
                        destination.ModifiedDate = source.ModifiedDate;
                        destination.HelperUri = source.HelperUri;
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // These two message texts are treated as cancellation: they are rethrown
                        // as OperationCanceledException without being logged, so callers see them
                        // the same way as a real cancel.
                        if (ex.Message.Contains("Operation cancelled by user.") ||
                            ex.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                    return Task.FromResult<PushNotification>(destination);
                }
            }

            public Task<PushNotificationBusiness> MapAsync(string contextGuid, PushNotification source, PushNotificationBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using (var monitor = new JaegerMonitor())
                {

                    try
                    {
                        if (source == null)
                            return Task.FromResult<PushNotificationBusiness>(destination);

                        if (destination == null)
                            destination = new PushNotificationBusiness(contextGuid);

                        destination.Guid = source.Guid;
                        destination.Date = source.Date;
                        destination.DisplayCount = source.DisplayCount;
                        destination.ExpireDate = source.ExpireDate;
                        destination.Message = source.Message;
                        destination.Title = source.Title;
                        destination.Source = source.Source;
                        destination.Type = source.Type;
                        destination.ModifiedDate = source.ModifiedDate;
                        destination.HelperUri = source.HelperUri;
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
                    return Task.FromResult<PushNotificationBusiness>(destination);
                }
            }

            public Task<List<PushNotification>> MapListAsync(string contextGuid, IEnumerable<PushNotificationBusiness> source, List<PushNotification> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Item-by-item mapping is delegated to MapperUtilities with this instance as the
                // item mapper. The other direction below works the same way.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<PushNotificationBusiness>> MapListAsync(string contextGuid, IEnumerable<PushNotification> source, List<PushNotificationBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            #endregion

        }
        /// <summary>
        /// The property is settable so Dispose can null it. After disposal MapFromDatabase and
        /// MapToDatabase return null, so no mapping can happen afterwards.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        #endregion

        private bool _isDisposed;
        public PushNotificationPersistenceRepository(ContextHolder context)
           : base(context)
        {
        }

        public override void Dispose()
        {
            try
            {
                // This guard makes Dispose idempotent: a second call returns before base.Dispose
                // runs again. Any exception from disposal is logged and swallowed rather than
                // thrown.
                if (_isDisposed) return;

                _isDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #region Send call

        public override async Task<ReturnedSaveFuncInfo> SaveAsync(PushNotificationBusiness pushNotificationBusiness, CancellationToken token, string tranName)
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                // Saving requires a caller-owned transaction. An empty name throws before any
                // database work, and the context obtained below is therefore never disposed here.
                if (string.IsNullOrEmpty(tranName))
                    throw new ArgumentNullException(nameof(tranName));

                try
                {

                    var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    var dbItem = await MapToDatabase.MapAsync(ContextGuid, pushNotificationBusiness, null, tranName, token).ConfigureAwait(false);

                    // AddOrUpdateAsync is keyed by the business Guid, so saving the same Guid
                    // twice updates the row rather than inserting a duplicate.
                    ret.AddReturnedValue(await context.AddOrUpdateAsync<PushNotification>(dbItem, pushNotificationBusiness.Guid).ConfigureAwait(false));
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    // The exception is recorded in ret and then rethrown, so the caller receives
                    // the exception, not ret.
                    ret.AddReturnedValue(ex);
                    throw;
                }
                return ret;
            }
        }

        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PushNotificationBusiness> lstPushNotification, CancellationToken token, string tranName)
        {
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();

                if (string.IsNullOrEmpty(tranName))
                    throw new ArgumentNullException(nameof(tranName));

                try
                {
                    // The input is materialised once, so a lazy sequence is not enumerated twice
                    // by Any and foreach. Empty input returns an empty ret.
                    var lst = lstPushNotification.ToList();

                    if (lst.Any())
                    {
                        foreach (var pushNotificationBusiness in lst)
                        {
                            // Items are saved one after another in the same transaction. Each save
                            // finishes before the next one starts.
                            ret.AddReturnedValue(await SaveAsync(pushNotificationBusiness, token, tranName).ConfigureAwait(false));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Unlike SaveAsync, every exception here, including cancellation, is logged
                    // and recorded in ret instead of being thrown. Because SaveAsync throws, the
                    // first failure ends the loop: earlier items stay saved and later ones are
                    // skipped.
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }


        #endregion

        #region By photo



        public async Task<DateTime> GetLastModifiedDate(CancellationToken token, string tranName)
        {
            // The context is obtained before the try, so a failure here skips both the catch
            // mapping and the finally disposal.
            var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            // This is the fallback when the table is empty. For example, a call on an empty table
            // returns the current local time minus 60 days.
            var ret = DateTime.Now.AddDays(-60);
            try
            {

                if (context.PushNotification != null
                    && context.PushNotification.Any())
                {
                    // The Any check means Max only runs on a non-empty table, so an empty table
                    // keeps the 60-day fallback instead of reaching Max.
                    ret = context.PushNotification?.Max(q => q.ModifiedDate) ?? default; 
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
                // With no transaction name the context belongs to this call and is disposed here.
                // A named context belongs to the transaction and stays open.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync().ConfigureAwait(false);
                }
            }

            return ret;


        }

        public async Task<IEnumerable<PushNotificationBusiness>> GetActiveNotifcation(ENSource source, CancellationToken token, string tranName)
        {
            var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                // The filter is deferred and runs in the mapping call below, while the context is
                // still open. It keeps notifications whose ExpireDate is strictly later than the
                // current local time and whose Source matches, so one expiring exactly now is
                // excluded.
                var lst =  context.PushNotification.Where(p => p.ExpireDate > DateTime.Now &&  p.Source == source);

                // Mapping enumerates the query into a list before finally can dispose an unnamed
                // context. Returning the raw query instead would be enumerated only after
                // disposal.
                return await MapFromDatabase.MapListAsync(ContextGuid, lst, null, tranName, token).ConfigureAwait(false);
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
                {
                    await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }


        #endregion



        /// <summary>
        /// Both directions return the same mapper instance, which Dispose sets to null.
        /// </summary>
        public override IItemAsyncMapper<PushNotification, PushNotificationBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<PushNotificationBusiness, PushNotification> MapToDatabase => Mapper;
        public override bool HasStatus => false;

        public override bool HasModified => false;
    }
}
