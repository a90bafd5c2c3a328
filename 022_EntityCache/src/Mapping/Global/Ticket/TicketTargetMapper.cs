/*
 * Maps ticket targets three ways: business to business, web to report, and report to web. Each
 * direction copies Guid, Title, Modified and Status. The business copy also stamps the caller's
 * context, while the web and report objects are built without it and contextGuid goes unused
 * there. All three mappings finish before returning an already completed task, so an error is
 * thrown, after logging, at the call itself. The three list methods pass this mapper to a
 * MapListAsync extension, and the compiler picks among them by the source element type.
 */
using EntityCache.Business.Global.Tickets;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.Global.Ticket
{
    public class TicketTargetMapper : IItemAsyncMapper<TicketTargetBusiness, TicketTargetBusiness>,
                                      IItemAsyncMapper<WebTicketTarget, TicketTargetReportBusiness>,
                                      IItemAsyncMapper<TicketTargetReportBusiness, WebTicketTarget>
    {
        #region  -- Instances --
        /// <summary>
        /// Writable public static field shared by all callers.
        /// </summary>
        public static TicketTargetMapper Instance= new TicketTargetMapper();

        #endregion

        #region  -- Mapping --

        public Task<TicketTargetBusiness> MapAsync(string contextGuid, TicketTargetBusiness source, TicketTargetBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source returns null; a destination passed in is not returned.
                if (source == null) //source == null
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    // The context is given to the constructor only on this business path.
                    destination = new TicketTargetBusiness(contextGuid);
                }

                destination.Guid = source.Guid;
                destination.Title = source.Title;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                // ContextGuid is written last, so a reused destination moves to the caller's
                // context.
                destination.ContextGuid = contextGuid;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Logged with an empty message, then rethrown.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Web to report; contextGuid is part of the signature but plays no part here.
        /// </summary>
        public Task<TicketTargetReportBusiness> MapAsync(string contextGuid, WebTicketTarget source, TicketTargetReportBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // Null web input gives a null report.
                if (source == null) //source == null
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    // Parameterless constructor; the report carries no context from this mapper.
                    destination = new TicketTargetReportBusiness();
                }

                // The same four fields as the other directions; any other report property keeps
                // its value.
                destination.Guid = source.Guid;
                destination.Title = source.Title;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Logged with an empty message and rethrown unchanged.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Report back to web, with the same four fields and contextGuid unused.
        /// </summary>
        public Task<WebTicketTarget> MapAsync(string contextGuid, TicketTargetReportBusiness source, WebTicketTarget destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // Null report input gives a null web object.
                if (source == null) //source == null
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new WebTicketTarget();
                }

                // Copying these four both ways means a round trip through report and back keeps
                // them intact.
                destination.Guid = source.Guid;
                destination.Title = source.Title;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
               
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Logged with an empty message, then rethrown.
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<List<TicketTargetBusiness>> MapListAsync(string contextGuid, IEnumerable<TicketTargetBusiness> source, List<TicketTargetBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Business list mapping through the extension, with this mapper for the items.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        public Task<List<TicketTargetReportBusiness>> MapListAsync(string contextGuid, IEnumerable<WebTicketTarget> source, List<TicketTargetReportBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Web-to-report list; the WebTicketTarget element type selects this overload.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        public Task<List<WebTicketTarget>> MapListAsync(string contextGuid, IEnumerable<TicketTargetReportBusiness> source, List<WebTicketTarget> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Report-to-web list, chosen when the source holds TicketTargetReportBusiness items.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        #endregion

    }
}
