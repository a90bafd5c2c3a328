/*
 * Copies introduction-method data between IntroductionMethodBusiness and WebIntroductionMethod,
 * and from one IntroductionMethodBusiness to another. Every direction copies the same ten fields:
 * identity, modification, name, the two status fields, the host reference flag and the four
 * delivery fields. A null source gives null. A supplied destination is updated in place, and
 * otherwise a new object is built. Only the business-to-business direction sets ContextGuid. The
 * list overloads pass each direction's interface to MapperUtilities.MapListAsync. Errors are
 * logged and rethrown synchronously, and results are wrapped in completed tasks.
 */
using EntityCache.Business.Global;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.Global
{
    public class IntroductionMethodMapper : IItemAsyncMapper<IntroductionMethodBusiness, WebIntroductionMethod>
                       , IItemAsyncMapper<IntroductionMethodBusiness, IntroductionMethodBusiness>
                       , IItemAsyncMapper<WebIntroductionMethod, IntroductionMethodBusiness>
    {
        /// <summary>
        /// Shared instance with a private setter. The mapper keeps no state between calls, so one
        /// object can be used everywhere.
        /// </summary>
        public static IntroductionMethodMapper Instance { get; private set; } = new IntroductionMethodMapper();
        /// <summary>
        /// Business to web. Because the whole delivery group is copied, a reused
        /// WebIntroductionMethod has all four of its delivery fields replaced together, including
        /// with nulls from source.
        /// </summary>
        public Task<WebIntroductionMethod> MapAsync(string contextGuid, IntroductionMethodBusiness source, WebIntroductionMethod destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    // For example, MapAsync(ctx, null, existingWeb) returns null and leaves
                    // existingWeb unchanged.
                    destination = null;
                }
                else
                {
                    if (destination == null)
                        destination = new WebIntroductionMethod();

                    {
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Name = source.Name;
                        destination.Status = source.Status;
                        destination.ServerStatus = source.ServerStatus;
                        destination.HostRefrenced = source.HostRefrenced;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Rethrown from the call itself rather than as a faulted task, since the method
                // body is not async.
                throw;
            }
            // Completed task; no asynchronous work happens here.
            return Task.FromResult(destination);
        }
        /// <summary>
        /// Business-to-business copy of the same ten fields.
        /// </summary>
        public Task<IntroductionMethodBusiness> MapAsync(string contextGuid, IntroductionMethodBusiness source, IntroductionMethodBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                }
                else
                {
                    if (destination == null)
                        destination = new IntroductionMethodBusiness(contextGuid);

                    {
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Name = source.Name;
                        destination.Status = source.Status;
                        destination.ServerStatus = source.ServerStatus;
                        destination.HostRefrenced = source.HostRefrenced;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                        // The copy is stamped with the caller's contextGuid, not with
                        // source.ContextGuid.
                        destination.ContextGuid = contextGuid;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }


        /// <summary>
        /// Web to business. ContextGuid is not assigned here. A new destination gets contextGuid
        /// only through its constructor argument, while a passed-in destination keeps the
        /// ContextGuid it already had.
        /// </summary>
        public Task<IntroductionMethodBusiness> MapAsync(string contextGuid, WebIntroductionMethod source, IntroductionMethodBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                }
                else
                {
                    if (destination == null)
                        destination = new IntroductionMethodBusiness(contextGuid);

                    {
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Name = source.Name;
                        destination.Status = source.Status;
                        destination.ServerStatus = source.ServerStatus;
                        destination.HostRefrenced = source.HostRefrenced;
                        destination.DeliveryDate = source.DeliveryDate;
                        destination.DeliveryId = source.DeliveryId;
                        destination.DeliveryMessage = source.DeliveryMessage;
                        destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<WebIntroductionMethod>> MapListAsync(string contextGuid, IEnumerable<IntroductionMethodBusiness> source, List<WebIntroductionMethod> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Casting this picks the interface for the business-to-web direction, so the helper
            // gets the matching item mapper. Note the helper's argument order: source, then
            // contextGuid.
            return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<IntroductionMethodBusiness, WebIntroductionMethod>)this, destination, tranName);
        }

        public Task<List<IntroductionMethodBusiness>> MapListAsync(string contextGuid, IEnumerable<IntroductionMethodBusiness> source, List<IntroductionMethodBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Same helper, with the business-to-business interface selected.
            return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<IntroductionMethodBusiness, IntroductionMethodBusiness>)this, destination, tranName);
        }
        public Task<List<IntroductionMethodBusiness>> MapListAsync(string contextGuid, IEnumerable<WebIntroductionMethod> source, List<IntroductionMethodBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Same helper, with the web-to-business interface selected.
            return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<WebIntroductionMethod, IntroductionMethodBusiness>)this, destination, tranName);
        }
    }
}
