/*
 * Converts ticket parts between business and web form in both directions, and copies one business
 * part onto another. Each MapAsync returns null for a null source, fills a caller-supplied
 * destination in place or creates one, and copies the same sixteen fields. Any exception is logged
 * and then rethrown. Every overload returns Task.FromResult, so exceptions propagate directly from
 * the call instead of through the task. Business destinations are constructed with contextGuid and
 * also get ContextGuid set after the copy, so a reused destination joins the caller's context. The
 * list overloads give MapperUtilities.MapListAsync this shared instance as the per-item mapper.
 */
using EntityCache.Business.Tickets;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Crm.Ticket
{
    /// <summary>
    /// Three interfaces select the overload by type: business to web, business to business, and web
    /// to business.
    /// </summary>
    public class TicketPartMapper :
        IItemAsyncMapper<TicketPartBusiness, WebTicketPart>,
        IItemAsyncMapper<TicketPartBusiness, TicketPartBusiness>,
        IItemAsyncMapper<WebTicketPart, TicketPartBusiness>
    {
        #region Properties
        /// <summary>
        /// A single shared instance is created at type initialization and cannot be replaced from
        /// outside. The class holds no fields, so all callers share no mutable mapper state.
        /// </summary>
        public static TicketPartMapper Instance { get; private set; } = new TicketPartMapper();
        #endregion
        #region WebModels
        public Task<WebTicketPart> MapAsync(string contextGuid, TicketPartBusiness source, WebTicketPart destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source returns null regardless of any destination argument, which stays
                // unchanged.
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // With no destination given, a fresh WebTicketPart receives every copied field. A
                // supplied destination is overwritten field by field and returned as the same
                // reference.
                if (destination is null)
                {
                    destination = new WebTicketPart();
                }
                destination.Guid = source.Guid;
                destination.Status = source.Status;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.ParentGuid = source.ParentGuid;
                destination.Description = source.Description;
                destination.Ordinal = source.Ordinal;
                destination.TargetGuid = source.TargetGuid;
                destination.StartStatusId = source.StartStatusId;
                destination.EndStatusId = source.EndStatusId;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                // Logs the exception via Serilog with an empty message, then rethrows it unchanged
                // with the bare throw so callers still see the failure.
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Delegates to MapperUtilities.MapListAsync, using this instance as the business-to-web
        /// item mapper.
        /// </summary>
        public Task<List<WebTicketPart>> MapListAsync(
            string contextGuid,
            IEnumerable<TicketPartBusiness> source,
            List<WebTicketPart> destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
        #endregion
        #region Business
        /// <summary>
        /// Copies one business part onto another, for example to refresh a cached part from a newer
        /// business object.
        /// </summary>
        public Task<TicketPartBusiness> MapAsync(string contextGuid, TicketPartBusiness source, TicketPartBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    // The new part is bound to contextGuid through its constructor, and
                    // ContextGuid is set again at the end for supplied destinations.
                    destination = new TicketPartBusiness(contextGuid);
                }
                destination.Guid = source.Guid;
                destination.Status = source.Status;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.ParentGuid = source.ParentGuid;
                destination.Description = source.Description;
                destination.Ordinal = source.Ordinal;
                destination.TargetGuid = source.TargetGuid;
                destination.StartStatusId = source.StartStatusId;
                destination.EndStatusId = source.EndStatusId;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                // Set after all the other fields, so the returned part always carries the caller's
                // contextGuid, whatever context a reused destination had before.
                destination.ContextGuid = contextGuid;
                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Delegates to MapperUtilities.MapListAsync, using this instance as the
        /// business-to-business item mapper.
        /// </summary>
        public Task<List<TicketPartBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<TicketPartBusiness> source,
            List<TicketPartBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
        #endregion
        #region mixed
        /// <summary>
        /// Uses the same field list as the other two overloads, so a field added to one direction
        /// needs adding here too to keep the round trip complete.
        /// </summary>
        public Task<TicketPartBusiness> MapAsync(string contextGuid, WebTicketPart source, TicketPartBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new TicketPartBusiness(contextGuid);
                }
                destination.Guid = source.Guid;
                destination.Status = source.Status;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.ParentGuid = source.ParentGuid;
                destination.Description = source.Description;
                destination.Ordinal = source.Ordinal;
                destination.TargetGuid = source.TargetGuid;
                destination.StartStatusId = source.StartStatusId;
                destination.EndStatusId = source.EndStatusId;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                // Web parts carry no context, so the business copy takes its context from the
                // caller's contextGuid.
                destination.ContextGuid = contextGuid;
                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Delegates to MapperUtilities.MapListAsync, using this instance as the web-to-business
        /// item mapper.
        /// </summary>
        public Task<List<TicketPartBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<WebTicketPart> source,
            List<TicketPartBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
        #endregion
    }
}
