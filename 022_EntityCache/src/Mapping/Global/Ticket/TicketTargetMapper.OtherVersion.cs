/*
 * Maps ticket targets in three directions with one stateless class: business to business,
 * WebTicketTarget to TicketTargetReportBusiness, and back from report to WebTicketTarget. Each
 * direction copies the same four fields, Guid, Title, Modified and Status. Only the
 * business-to-business path carries the caller's context; the two web and report paths build their
 * objects with parameterless constructors and ignore contextGuid. Each MapAsync finishes
 * synchronously and returns a completed task. Every MapListAsync passes this mapper to
 * MapperUtilities, and the source element type and destination list type decide which of the three
 * interfaces it serves as.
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
    public class TicketTargetMapper : IItemAsyncMapper<TicketTargetBusiness, TicketTargetBusiness>, IItemAsyncMapper<WebTicketTarget, TicketTargetReportBusiness>, IItemAsyncMapper<TicketTargetReportBusiness, WebTicketTarget>
    {
        #region Singleton
        /// <summary>
        /// Public static field, so any caller can reassign the shared mapper.
        /// </summary>
        public static TicketTargetMapper Instance = new TicketTargetMapper();
        public TicketTargetMapper() { }
        #endregion
        public Task<TicketTargetBusiness> MapAsync(string contextGuid, TicketTargetBusiness source, TicketTargetBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {
                // A null source returns null, and a supplied destination is discarded rather than
                // returned.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    // Only this overload passes the context into a new object.
                    destination = new TicketTargetBusiness(contextGuid);
                }

                // For example, a source with Status 2 leaves a reused destination with Status 2
                // and the caller's ContextGuid; its other properties are unchanged.
                destination.Guid = source.Guid;
                destination.Title = source.Title;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                // Logged with an empty message and rethrown.
                Log.Error(ex, string.Empty);
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// contextGuid is accepted to satisfy the interface but is not used here.
        /// </summary>
        public Task<TicketTargetReportBusiness> MapAsync(string contextGuid, WebTicketTarget source, TicketTargetReportBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {
                // A null web object maps to a null report.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    // Built without a context, so the report object carries none from this mapper.
                    destination = new TicketTargetReportBusiness();
                }

                // Copies the same four fields as the business overload; nothing else on a reused
                // report changes.
                destination.Guid = source.Guid;
                destination.Title = source.Title;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
            }
            catch (Exception ex)
            {
                // Logged with an empty message, then rethrown unchanged.
                Log.Error(ex, string.Empty);
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Reverse of the previous overload: a report object goes back to the web shape, and
        /// contextGuid is again unused.
        /// </summary>
        public Task<WebTicketTarget> MapAsync(string contextGuid, TicketTargetReportBusiness source, WebTicketTarget destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {
                // A null report gives a null web object.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    // A new web object is made only when the caller gave none.
                    destination = new WebTicketTarget();
                }

                // Same four fields, so mapping a web object to a report and back reproduces Guid,
                // Title, Modified and Status.
                destination.Guid = source.Guid;
                destination.Title = source.Title;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
            }
            catch (Exception ex)
            {
                // Logged with an empty message and rethrown to the caller.
                Log.Error(ex, string.Empty);
                throw;
            }

            return Task.FromResult(destination);
        }


        /// <summary>
        /// List form of the business-to-business mapping.
        /// </summary>
        public Task<List<TicketTargetBusiness>> MapListAsync(string contextGuid, IEnumerable<TicketTargetBusiness> source, List<TicketTargetBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// List form of web-to-report; the IEnumerable of WebTicketTarget selects this overload.
        /// </summary>
        public Task<List<TicketTargetReportBusiness>> MapListAsync(string contextGuid, IEnumerable<WebTicketTarget> source, List<TicketTargetReportBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<WebTicketTarget>> MapListAsync(string contextGuid, IEnumerable<TicketTargetReportBusiness> source, List<WebTicketTarget> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            // List form of report-to-web; the source element type picks this overload.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
