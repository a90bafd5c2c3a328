/*
 * Copies master, target and target type from one TicketTargetDetailBusiness onto another, reusing
 * a supplied destination or constructing one with the caller's context. The result is produced
 * synchronously and wrapped in a completed task, so a failure is thrown straight from the call
 * after being logged. Lists go to a MapListAsync extension on the source sequence, with this
 * mapper for the items.
 */
using EntityCache.Business.Global.Tickets;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.Global.Ticket
{
    public class TicketTargetDetailMapper : IItemAsyncMapper<TicketTargetDetailBusiness, TicketTargetDetailBusiness>
    {
        #region  -- Instances --
        /// <summary>
        /// Writable public static field; code that reassigns it changes what every later user of
        /// Instance gets.
        /// </summary>
        public static TicketTargetDetailMapper Instance= new TicketTargetDetailMapper();

        #endregion

        #region  -- Mapping --

        public Task<TicketTargetDetailBusiness> MapAsync(string contextGuid, TicketTargetDetailBusiness source, TicketTargetDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source returns null; the destination argument is ignored in that case.
                if (source == null) //source == null
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new TicketTargetDetailBusiness(contextGuid);
                }

                // The caller's context is written last, overriding any context a reused
                // destination had.
                destination.MasterGuid = source.MasterGuid;
                destination.TargetGuid = source.TargetGuid;
                destination.TargetType = source.TargetType;
                destination.ContextGuid = contextGuid;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Logged with an empty message, then rethrown unchanged.
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<List<TicketTargetDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<TicketTargetDetailBusiness> source, List<TicketTargetDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Extension call on the source sequence, passing this mapper, the destination list and
            // the transaction name.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        #endregion

    }
}
