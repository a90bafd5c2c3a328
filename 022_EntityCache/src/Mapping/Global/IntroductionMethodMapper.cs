/*
 * Moves introduction-method records between IntroductionMethodBusiness and WebIntroductionMethod,
 * and also copies business objects onto one another. The three single-item MapAsync methods copy
 * the same ten properties into a passed or new destination and return a completed task. They
 * differ in which side gets built and in whether ContextGuid is written. The list forms give each
 * sequence, together with this instance, to MapperUtilities.MapListAsync, and the class has no
 * fields, so the shared static Instance carries no state from one call to the next.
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
        /// Single shared instance; the private setter keeps outside code from replacing it.
        /// </summary>
        public static IntroductionMethodMapper Instance { get; private set; } = new IntroductionMethodMapper();

        /// <summary>
        /// Business to web. contextGuid is not written to the web object, and tranName and token
        /// are not read.
        /// </summary>
        public Task<WebIntroductionMethod> MapAsync(string contextGuid, IntroductionMethodBusiness source, WebIntroductionMethod destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source returns null from inside the try, so the final return below is
                // skipped.
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination is null)
                {
                    destination = new WebIntroductionMethod();
                }

                // Only these ten properties are written; any other property on a reused
                // destination keeps its value.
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
            catch (Exception e)
            {
                // The exception is logged with an empty message and rethrown. Because the method
                // is not async, the caller gets it directly rather than inside a task.
                Log.Error(e, "");
                throw;
            }

            // Reached only after the copy finishes without throwing; the early return for a null
            // source exits before this point.
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Business to business copy of the same ten properties.
        /// </summary>
        public Task<IntroductionMethodBusiness> MapAsync(string contextGuid, IntroductionMethodBusiness source, IntroductionMethodBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination is null)
                {
                    destination = new IntroductionMethodBusiness(contextGuid);
                }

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
                // Taken from the argument rather than the source, so the copy belongs to the
                // caller's context, even when a reused destination came from another one.
                destination.ContextGuid = contextGuid;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Web to business. Unlike the other overload that produces a business object, this one
        /// does not assign ContextGuid after the copy. A new destination gets contextGuid only
        /// through its constructor, and a reused destination keeps the ContextGuid it already had.
        /// </summary>
        public Task<IntroductionMethodBusiness> MapAsync(string contextGuid, WebIntroductionMethod source, IntroductionMethodBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination is null)
                {
                    destination = new IntroductionMethodBusiness(contextGuid);
                }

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
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Each list form gives MapperUtilities.MapListAsync the sequence, the context, this
        /// mapper, the destination, tranName and a fixed 20; token is not passed on.
        /// </summary>
        public Task<List<WebIntroductionMethod>> MapListAsync(string contextGuid, IEnumerable<IntroductionMethodBusiness> source, List<WebIntroductionMethod> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(
                source
                , contextGuid
                , this
                , destination
                , tranName
                , 20);
        }

        /// <summary>
        /// The type arguments are written out, fixing both sides to IntroductionMethodBusiness for
        /// this call.
        /// </summary>
        public Task<List<IntroductionMethodBusiness>> MapListAsync(string contextGuid, IEnumerable<IntroductionMethodBusiness> source, List<IntroductionMethodBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<IntroductionMethodBusiness, IntroductionMethodBusiness>(
                source
                , contextGuid
                , this
                , destination
                , tranName
                , 20);
        }

        /// <summary>
        /// Web-to-business list form, built the same way as the two above it.
        /// </summary>
        public Task<List<IntroductionMethodBusiness>> MapListAsync(string contextGuid, IEnumerable<WebIntroductionMethod> source, List<IntroductionMethodBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(
                source
                , contextGuid
                , this
                , destination
                , tranName
                , 20);
        }
        
    }
}
