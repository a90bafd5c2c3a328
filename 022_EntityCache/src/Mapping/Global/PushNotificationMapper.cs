/*
 * Copies push-notification data into PushNotificationBusiness objects, either from a
 * WebPushNotification or from another PushNotificationBusiness, so one mapper serves both
 * conversion and cloning. Both item overloads fill the supplied destination in place or create a
 * new one, copy the same set of fields, and stamp the caller's context guid. The list overloads
 * pass this instance as the item mapper to the shared MapListAsync extension. All the work is
 * synchronous, and results come back as already completed tasks.
 */
using EntityCache.Business.Global;
using PacketParser.Entities.Global;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.Global
{
    /// <summary>
    /// Implementing the item mapper interface for both source types lets this one instance be
    /// handed over as the item mapper for either kind of list.
    /// </summary>
    public class PushNotificationMapper : IItemAsyncMapper<WebPushNotification, PushNotificationBusiness>,
                                          IItemAsyncMapper<PushNotificationBusiness, PushNotificationBusiness>
    {
        #region  -- Instances --

        /// <summary>
        /// The class has no fields, so a single shared instance can serve every caller.
        /// </summary>
        public static PushNotificationMapper Instance { get; private set; } = new PushNotificationMapper();

        #endregion

        #region  -- Mapping --

        public Task<PushNotificationBusiness> MapAsync(string contextGuid, WebPushNotification source, PushNotificationBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source returns the destination unchanged, so mapping null with no
                // destination gives a task whose result is null.
                if (source == null) //source == null
                {                    
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    // New objects are created already bound to the given context.
                    destination = new PushNotificationBusiness(contextGuid);
                }

                // Fields are copied one by one, so a property added to both types must be added
                // here and in the second overload.
                destination.Guid = source.Guid;
                destination.Source = source.Source;
                destination.Type = source.Type;
                destination.Date = source.Date;
                destination.ExpireDate = source.ExpireDate;
                destination.Message = source.Message;
                destination.Title = source.Title;
                destination.DisplayCount = source.DisplayCount;
                destination.ModifiedDate = source.ModifiedDate;
                destination.HelperUri = source.HelperUri;
                // ContextGuid comes from the argument and not from source, so copying into another
                // context rebinds the copy, including a supplied destination.
                destination.ContextGuid = contextGuid;
                
            }
            catch (Exception ex)
            {
                // Logs and rethrows the original exception. No task exists yet at this point, so
                // the caller sees the exception thrown directly rather than as a faulted task.
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Runs the same field-for-field copy as the overload above, so one business object can be
        /// cloned into or refresh another.
        /// </summary>
        public Task<PushNotificationBusiness> MapAsync(string contextGuid, PushNotificationBusiness source, PushNotificationBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null) //source == null
                {
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new PushNotificationBusiness(contextGuid);
                }

                destination.Guid = source.Guid;
                destination.Source = source.Source;
                destination.Type = source.Type;
                destination.Date = source.Date;
                destination.ExpireDate = source.ExpireDate;
                destination.Message = source.Message;
                destination.Title = source.Title;
                destination.DisplayCount = source.DisplayCount;
                destination.ModifiedDate = source.ModifiedDate;
                destination.HelperUri = source.HelperUri;
                destination.ContextGuid = contextGuid;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<PushNotificationBusiness>> MapListAsync(string contextGuid, IEnumerable<WebPushNotification> source, List<PushNotificationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Overload resolution on the element type selects the WebPushNotification item mapper
            // for this call.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        public Task<List<PushNotificationBusiness>> MapListAsync(string contextGuid, IEnumerable<PushNotificationBusiness> source, List<PushNotificationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        #endregion

    }
}
