/*
 * Copies a ticket target detail, meaning its master, target and target type, from one
 * TicketTargetDetailBusiness onto another. The destination is reused if given, otherwise built
 * with the caller's context. The mapping finishes synchronously and returns a completed task;
 * errors are logged and rethrown at the call. Lists go through MapperUtilities using this mapper
 * for each element.
 */
using EntityCache.Business.Global.Tickets;
using Newtonsoft.Json;
using PacketParser.CrossCutting;
using PacketParser.CrossInformation.Hubs;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.Global.Ticket
{
    public class TicketTargetDetailMapper : IItemAsyncMapper<TicketTargetDetailBusiness, TicketTargetDetailBusiness>
    {
        #region Singleton
        /// <summary>
        /// Public static field rather than a property, so any code can reassign it, and every later
        /// user of Instance would then get the new object.
        /// </summary>
        public static TicketTargetDetailMapper Instance = new TicketTargetDetailMapper();
        public TicketTargetDetailMapper() { }
        #endregion
        public Task<TicketTargetDetailBusiness> MapAsync(string contextGuid, TicketTargetDetailBusiness source, TicketTargetDetailBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {
                // Null source gives null result; a supplied destination is neither changed nor
                // returned.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    destination = new TicketTargetDetailBusiness(contextGuid);
                }

                // Three fields plus the context are written; any other property on a reused
                // destination keeps its value.
                destination.MasterGuid = source.MasterGuid;
                destination.TargetGuid = source.TargetGuid;
                destination.TargetType = source.TargetType;
                destination.ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                // Logged with an empty message and rethrown unchanged.
                Log.Error(ex, string.Empty);
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<TicketTargetDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<TicketTargetDetailBusiness> source, List<TicketTargetDetailBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            // Hands the sequence, context, destination list and transaction name to
            // MapperUtilities, with this as the item mapper.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
