/*
 * Builds HallBusiness objects for a context from two kinds of source: another HallBusiness, or a
 * WebHall received from the web service. Both MapAsync overloads create the destination when none
 * is given and stamp the context. They then copy the same five fields (Guid, Modified, Status,
 * Title, MasterGuid) and return a completed task. Each MapListAsync hands its sequence and this
 * mapper to MapperUtilities. The source element type picks which pairing applies. Instance exposes
 * one shared mapper.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Hotel;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Hotel
{
    public class HallMapper : IItemAsyncMapper<HallBusiness, HallBusiness>, IItemAsyncMapper<WebHall, HallBusiness>



    {
        public Task<HallBusiness> MapAsync(string contextGuid,
            HallBusiness source, HallBusiness destination = default, string tranName = "",
            CancellationToken token = default)
        {
            try
            {

                // A null source returns null rather than the destination that was passed in.
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination is null)
                {
                    destination = new HallBusiness(contextGuid);

                }

                // The context is overwritten even on a passed-in destination. A hall copied from
                // another context therefore ends up in the caller's context.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Title = source.Title;
                destination.MasterGuid = source.MasterGuid;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // The exception is logged with an empty message, then rethrown unchanged.
                Log.Error(ex, "");
                throw;
            }
        }



        public Task<List<HallBusiness>> MapListAsync(string contextGuid, IEnumerable<HallBusiness> source,
            List<HallBusiness> destination = default, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        }


        /// <summary>
        /// A hall received from the web service, in the given context.
        /// </summary>
        public Task<HallBusiness> MapAsync(string contextGuid, WebHall source, HallBusiness destination = default,
            string tranName = "", CancellationToken token = default)
        {
            // Unlike the HallBusiness overload, this one has no try/catch. Any exception from the
            // copies reaches the caller without being logged here.
            if (source is null)
                return Task.FromResult<HallBusiness>(null);
            // `??=` creates a HallBusiness only when the caller passed none. Otherwise the given
            // object is filled in place and returned.
            destination ??= new HallBusiness(contextGuid);
            destination.ContextGuid = contextGuid;
            destination.Guid = source.Guid;
            destination.Modified = source.Modified;
            destination.Status = source.Status;
            destination.Title = source.Title;
            destination.MasterGuid = source.MasterGuid;
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Only the WebHall element type separates this overload from the one that takes
        /// HallBusiness items.
        /// </summary>
        public Task<List<HallBusiness>> MapListAsync(string contextGuid, IEnumerable<WebHall> source,
            List<HallBusiness> destination = default, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public static HallMapper Instance { get; private set; } = new HallMapper();
    }


}
