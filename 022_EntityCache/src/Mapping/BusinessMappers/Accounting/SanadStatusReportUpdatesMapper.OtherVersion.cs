/*
 * Converts status report update entries among SanadStatusReportUpdatesBusiness and
 * WebSanadStatusReportUpdates, and copies one business entry onto another. The three directions
 * assign the same sixteen fields. These cover identity and type, the description and both status
 * values, the cashier and ordinal, DateM, server status and the delivery fields. Business targets
 * first receive ContextGuid from the argument, and the web type gets no context. Each item mapping
 * completes before it returns, and its result is wrapped in a finished task. The list overloads
 * pass sequences and this mapper to MapperUtilities.MapListAsync.
 */
using EntityCache.Business.Accounting.Sanad;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    /// <summary>
    /// The business-to-web and business-to-business overloads share the source type, so leaving out
    /// destination makes a call ambiguous. Callers choose a direction with a typed destination
    /// argument.
    /// </summary>
    public class SanadStatusReportUpdatesMapper 
        : IItemAsyncMapper<SanadStatusReportUpdatesBusiness, WebSanadStatusReportUpdates>
        , IItemAsyncMapper<SanadStatusReportUpdatesBusiness, SanadStatusReportUpdatesBusiness>
        , IItemAsyncMapper<WebSanadStatusReportUpdates, SanadStatusReportUpdatesBusiness>
    {

        /// <summary>
        /// One shared instance, created when the type is first used. The class keeps nothing in
        /// instance fields, so it is reused everywhere, and only this class can reassign it.
        /// </summary>
        public static SanadStatusReportUpdatesMapper Instance { get; private set; } = new SanadStatusReportUpdatesMapper();

        /// <summary>
        /// Business-to-web mapping. It fills the caller's web object or a new one and returns it.
        /// </summary>
        public Task<WebSanadStatusReportUpdates> MapAsync(string contextGuid, SanadStatusReportUpdatesBusiness source, WebSanadStatusReportUpdates destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source returns a completed null result, and a supplied destination is
                // left as it was.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    destination = new WebSanadStatusReportUpdates();
                }

                // Guid and AsGuid are both carried over, so the web entry keeps its own identity
                // and its link unchanged.
                destination.Guid = source.Guid;
                destination.AsGuid = source.AsGuid;
                destination.Modified = source.Modified;
                destination.AsType = source.AsType;
                destination.Description = source.Description;
                // Status and StatusId are copied together, so a reused destination does not end up
                // with one from the source and the other from before.
                destination.Status = source.Status;
                destination.StatusId = source.StatusId;
                destination.CashierGuid = source.CashierGuid;
                destination.Ordinal = source.Ordinal;
                destination.DateM = source.DateM;
                // The server status and delivery fields move with the data, so the web entry
                // reflects the source's delivery state.
                destination.ServerStatus = source.ServerStatus;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Logs the exception through Serilog with an empty template and rethrows it with
                // its stack. The method is synchronous, so the caller sees the throw immediately.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Business-to-business copy. The result is placed in contextGuid, not in the source's
        /// context.
        /// </summary>
        public Task<SanadStatusReportUpdatesBusiness> MapAsync(string contextGuid, SanadStatusReportUpdatesBusiness source, SanadStatusReportUpdatesBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    // New business entries take the context in their constructor.
                    destination = new SanadStatusReportUpdatesBusiness(contextGuid);
                }

                // The explicit assignment also moves a supplied destination into the caller's
                // context.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.AsGuid = source.AsGuid;
                destination.Modified = source.Modified;
                destination.AsType = source.AsType;
                destination.Description = source.Description;
                destination.Status = source.Status;
                destination.StatusId = source.StatusId;
                destination.CashierGuid = source.CashierGuid;
                destination.Ordinal = source.Ordinal;
                destination.DateM = source.DateM;
                destination.ServerStatus = source.ServerStatus;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Web-to-business mapping, the reverse of the first overload, with the context added on
        /// the business side.
        /// </summary>
        public Task<SanadStatusReportUpdatesBusiness> MapAsync(string contextGuid, WebSanadStatusReportUpdates source, SanadStatusReportUpdatesBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    // The business entry needs the context when it is created here, unlike the web
                    // entry.
                    destination = new SanadStatusReportUpdatesBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.AsGuid = source.AsGuid;
                destination.Modified = source.Modified;
                destination.AsType = source.AsType;
                destination.Description = source.Description;
                destination.Status = source.Status;
                destination.StatusId = source.StatusId;
                destination.CashierGuid = source.CashierGuid;
                destination.Ordinal = source.Ordinal;
                destination.DateM = source.DateM;
                destination.ServerStatus = source.ServerStatus;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// The list form of business-to-web. Each element goes through this mapper's matching item
        /// overload.
        /// </summary>
        public Task<List<WebSanadStatusReportUpdates>> MapListAsync(string contextGuid, IEnumerable<SanadStatusReportUpdatesBusiness> source, List<WebSanadStatusReportUpdates> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// The list form of the business-to-business copy.
        /// </summary>
        public Task<List<SanadStatusReportUpdatesBusiness>> MapListAsync(string contextGuid, IEnumerable<SanadStatusReportUpdatesBusiness> source, List<SanadStatusReportUpdatesBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// The list form of web-to-business. Each resulting entry carries contextGuid.
        /// </summary>
        public Task<List<SanadStatusReportUpdatesBusiness>> MapListAsync(string contextGuid, IEnumerable<WebSanadStatusReportUpdates> source, List<SanadStatusReportUpdatesBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
