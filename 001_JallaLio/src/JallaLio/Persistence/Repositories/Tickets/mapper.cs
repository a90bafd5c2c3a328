/*
 * Converts ticket details between the business object TicketDetBusiness and the stored entity
 * TicketDet, copying fields one by one and casting the source type between the two enums. MetaData
 * travels as JSON text in TicketDet: the outgoing direction serializes it, and the incoming one
 * parses it into TicketMetaData. Both single-item methods return completed tasks and treat two
 * specific exception messages as cancellation. The list methods hand each collection to
 * MapperUtilities.MapListAsync, with this mapper doing the per-item work.
 */
using EntityCache.Business.Tickets;
using JallaLio.Entities.Tickets;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities.MetaData;

namespace JallaLio.Persistence.Repositories.Tickets
{
    class mapper : IItemAsyncMapper<TicketDetBusiness, TicketDet>, IItemAsyncMapper<TicketDet, TicketDetBusiness>
    {
        public Task<TicketDet> MapAsync(string contextGuid, TicketDetBusiness source, TicketDet destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a null result, even when a destination was passed in.
                if (source == null) { destination = null; return Task.FromResult(destination); }
                if (destination == null) destination = new TicketDet();

                destination.Guid = source.Guid;
                destination.MasterGuid = source.MasterGuid;
                destination.Modified = source.Modified ;
                destination.Status = source.Status;

                destination.IsSeen = source.IsSeen;
                destination.SourceGuid = source.SourceGuid;
                // The cast keeps the numeric value, so the two enums must agree value by value for
                // the source type to survive the round trip.
                destination.SourceType = (EnTargetType)source.SourceType;
                destination.Description = source.Description;
                destination.DateM = source.DateM;

                // A null MetaData is stored as an empty string, which the reverse direction treats
                // as absent and skips.
                if (source.MetaData != null)
                    destination.MetaData = Json.ToStringJson((object)source.MetaData);
                else destination.MetaData = "";

                return Task.FromResult(destination);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // Errors carrying either message are rethrown as OperationCanceledException
                // without being logged, just like the OperationCanceledException branch above; any
                // other error is logged and rethrown.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public Task<TicketDetBusiness> MapAsync(string contextGuid, TicketDet source, TicketDetBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (source == null) { destination = null; return Task.FromResult(destination); }
                    // A fresh destination is built with contextGuid, and ContextGuid is also
                    // assigned below, so a passed-in destination takes on the caller's context
                    // too.
                    if (destination == null) destination = new TicketDetBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.MasterGuid = source.MasterGuid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;

                    destination.IsSeen = source.IsSeen;
                    destination.SourceGuid = source.SourceGuid;
                    destination.SourceType = (TicketTargetEnum)source.SourceType;
                    destination.Description = source.Description;
                    destination.DateM = source.DateM;
                    // When MetaData is null or empty, the destination's MetaData is left as it
                    // was, not cleared.
                    if (!string.IsNullOrEmpty(source.MetaData)) destination.MetaData = source.MetaData.FromJson<TicketMetaData>();

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Delegates the whole list to MapperUtilities, handing it this mapper as the per-item
        /// converter.
        /// </summary>
        public Task<List<TicketDet>> MapListAsync(string contextGuid, IEnumerable<TicketDetBusiness> source, List<TicketDet> destination = null, string tranName = "", CancellationToken token = default) =>
                            MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);

        /// <summary>
        /// Same delegation in the reverse direction, from stored entities to business objects.
        /// </summary>
        public Task<List<TicketDetBusiness>> MapListAsync(string contextGuid, IEnumerable<TicketDet> source, List<TicketDetBusiness> destination = null, string tranName = "", CancellationToken token = default) =>
            MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
    }
}
