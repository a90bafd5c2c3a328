/*
 * Stores push notifications through an Entity Framework context taken by transaction name from the
 * shared context holder, and converts between business objects and rows with a private two-way
 * mapper. A save maps one business item to a new row and passes it to AddOrUpdateAsync keyed by
 * the item's Guid; a range save loops over the single save. Reads return the newest modification
 * date, or the unexpired notifications for a given source. Saves require a transaction name and
 * never dispose the context, while reads dispose it only when no name is given. Save failures are
 * logged and returned inside the result; read failures are logged and rethrown.
 */
using JallaLio.Entities.Global;
using JallaLio.Model;
using EntityCache.Business.Global;
using EntityCache.Core.Repository.Global;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Microsoft.EntityFrameworkCore;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Global
{
    internal class PushNotificationPersistenceRepository : PersistenceRepository<PushNotificationBusiness, PushNotification>, IPushNotificationRepository
    {
        private bool _isDisposed;
        /// <summary>
        /// One mapper instance serves both directions; Dispose sets it to null, so MapFromDatabase
        /// and MapToDatabase return null after disposal.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public PushNotificationPersistenceRepository(ContextHolder context) :
            base(context)
        {
        }

        /// <summary>
        /// No existing destination is passed to the mapper, so a fresh row is always built, and
        /// AddOrUpdateAsync then chooses insert or update by the business Guid.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(PushNotificationBusiness pushNotificationBusiness, short tryCount, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            // The name check sits outside the try, so an empty name throws ArgumentNullException
            // to the caller instead of being reported in ret.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            try
            {
                var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
                var pushNotification = await MapToDatabase.MapAsync(ContextGuid, pushNotificationBusiness, null,
                    tranName, token);
                // The outcome of AddOrUpdateAsync is merged into ret, which the caller inspects to
                // learn whether the save worked.
                ret.AddReturnedValue(await context.AddOrUpdateAsync(pushNotification, pushNotificationBusiness.Guid));

            }
            catch (Exception exception)
            {
                // Failures inside the try become part of the returned info rather than an
                // exception, so callers must check ret.
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }

            return ret;
        }

        /// <summary>
        /// Materialises the input once and saves each item in turn through SaveAsync on the same
        /// transaction, merging every result into ret. An empty input gives an empty result.
        /// Because SaveAsync reports its own failures in its result, one bad item does not stop the
        /// others; a null input throws inside the try and is reported in ret.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PushNotificationBusiness> lstPushNotification, short tryCount, CancellationToken token,
            string tranName)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            try
            {
                var uniqueIds = lstPushNotification.ToList();
                if (uniqueIds.Any())
                {
                    foreach (var uniqueId in uniqueIds)
                    {
                        ret.AddReturnedValue(await SaveAsync(uniqueId, tryCount, token, tranName));
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            return ret;
        }

        /// <summary>
        /// Returns the largest ModifiedDate of all notifications, or, when the table is empty, the
        /// current local time minus 60 days; called at 12:00, an empty table yields 12:00 sixty
        /// days earlier. Errors are logged and rethrown.
        /// </summary>
        public async Task<DateTime> GetLastModifiedDate(CancellationToken token, string tranName)
        {
            var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
            var ret = DateTime.Now.AddDays(-60);

            try
            {
                // The emptiness check runs its own query first, so Max is only evaluated when at
                // least one row exists and the fallback date is kept otherwise.
                if (context.PushNotification != null && context.PushNotification.Any())
                    ret = (DateTime)context.PushNotification?.Max(q => q.ModifiedDate);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
            finally
            {
                // With a transaction name the context belongs to that transaction and stays open;
                // only a context opened without a name is disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
            return ret;
        }
        /// <summary>
        /// Keeps notifications for the given source whose ExpireDate is strictly after the current
        /// local time, so one expiring exactly now is left out. The mapping is awaited inside the
        /// try, so it completes before the finally block may dispose the context.
        /// </summary>
        public async Task<IEnumerable<PushNotificationBusiness>> GetActiveNotifcation(ENSource source, CancellationToken token, string tranName)
        {
           var context = (Global_ModelContext) await dbContext.GetContextAsync(tranName);
            try
            {

                var ret = context.PushNotification.Where(p => p.ExpireDate > DateTime.Now && p.Source == source);
                return await MapFromDatabase.MapListAsync(ContextGuid, ret,  tranName:tranName, token: token);

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }

        }

        /// <summary>
        /// Both mapping directions resolve to the same nested mapper instance.
        /// </summary>
        public override IItemAsyncMapper<PushNotification, PushNotificationBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<PushNotificationBusiness, PushNotification> MapToDatabase => Mapper;


        /// <summary>
        /// This repository reports neither status nor modification tracking to its base class.
        /// </summary>
        public override bool HasStatus => false;
        public override bool HasModified => false;
        /// <summary>
        /// Only asynchronous mapping is offered; reading the synchronous mapper throws
        /// NotSupportedException.
        /// </summary>
        public override IItemMapper<PushNotification, PushNotificationBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();

        /// <summary>
        /// The flag makes a second call return at once; the mapper is dropped before base disposal,
        /// and any exception is logged rather than propagated.
        /// </summary>
        public override void Dispose()
        {

            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Copies the same ten fields in both directions, so a field added to the entity must be
        /// added to both MapAsync methods to survive a round trip. The work is synchronous and the
        /// result is wrapped with Task.FromResult.
        /// </summary>
        private class mapper : IItemAsyncMapper<PushNotificationBusiness, PushNotification>, IItemAsyncMapper<PushNotification, PushNotificationBusiness>
        {
            public Task<PushNotification> MapAsync(string contextGuid, PushNotificationBusiness source, PushNotification destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    // A null source returns the destination unchanged, which is null when none was
                    // passed.
                    if (source == null)
                        return Task.FromResult(destination);
                    // A passed destination is updated in place; otherwise a new row object is
                    // created.
                    destination ??= new PushNotification();
                    destination.Guid = source.Guid;
                    destination.Date = source.Date;
                    destination.DisplayCount= source.DisplayCount;
                    destination.ExpireDate= source.ExpireDate;
                    destination.Message = source.Message;
                    destination.Title = source.Title;
                    destination.Source = source.Source;
                    destination.Type = source.Type;
                    destination.ModifiedDate = source.ModifiedDate;
                    destination.HelperUri = source.HelperUri;
                }
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            public Task<PushNotificationBusiness> MapAsync(string contextGuid, PushNotification source, PushNotificationBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source == null)
                        return Task.FromResult(destination);
                    // New business objects are bound to the supplied contextGuid.
                    destination ??= new PushNotificationBusiness(contextGuid);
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
                catch (Exception exception)
                {
                    Log.Error(exception, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// List mapping delegates to MapperUtilities, handing it this mapper for the individual
            /// items.
            /// </summary>
            public Task<List<PushNotification>> MapListAsync(string contextGuid, IEnumerable<PushNotificationBusiness> source, List<PushNotification> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            public Task<List<PushNotificationBusiness>> MapListAsync(string contextGuid, IEnumerable<PushNotification> source, List<PushNotificationBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
