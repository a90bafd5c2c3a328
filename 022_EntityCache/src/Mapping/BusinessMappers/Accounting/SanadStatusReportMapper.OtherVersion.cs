/*
 * Converts status report records among SanadStatusReportBusiness and WebSanadStatusReport, and
 * copies one business report onto another. All three directions move the same eighteen fields.
 * These include the identity and modification values, the name, description and metadata, the
 * status and server status, the delivery fields, the error and warning minute values, and the
 * Id2From and Id2To range. Business targets first take ContextGuid from the contextGuid argument,
 * and web targets get no context. Each item mapping runs synchronously and returns a completed
 * task. The list overloads give sequences and this mapper to MapperUtilities.
 */
using EntityCache.Business.Report;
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
    /// Two overloads take a SanadStatusReportBusiness source and differ only in destination type. A
    /// call that omits destination is therefore ambiguous, and a typed destination is needed.
    /// </summary>
    public class SanadStatusReportMapper 
        : IItemAsyncMapper<SanadStatusReportBusiness, WebSanadStatusReport>
        , IItemAsyncMapper<SanadStatusReportBusiness, SanadStatusReportBusiness>
        , IItemAsyncMapper<WebSanadStatusReport, SanadStatusReportBusiness>
    {
        /// <summary>
        /// Shared instance. The class keeps no instance fields, so the one object can serve every
        /// caller, and only this class can reassign it.
        /// </summary>
        public static SanadStatusReportMapper Instance { get; private set; } = new SanadStatusReportMapper();

        /// <summary>
        /// Business-to-web mapping. It fills the supplied web object or a new one and returns that
        /// reference.
        /// </summary>
        public Task<WebSanadStatusReport> MapAsync(string contextGuid, SanadStatusReportBusiness source, WebSanadStatusReport destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source ends the call with a completed null result and leaves any supplied
                // destination unchanged.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    destination = new WebSanadStatusReport();
                }

                // Guid and Modified are taken from the source unchanged, so the web record
                // describes the same entity at the same modification point.
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Id = source.Id;
                destination.AsType = source.AsType;
                destination.Name = source.Name;
                destination.Description = source.Description;
                destination.MetaData = source.MetaData;
                destination.Status = source.Status;
                destination.ServerStatus = source.ServerStatus;
                // Delivery and host fields are carried along with the data fields, so the web
                // record keeps the source's delivery state.
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.ErrorMinutes = source.ErrorMinutes;
                destination.WarningMinutes = source.WarningMinutes;
                // Id2From and Id2To are copied as a pair. A partial copy would leave the
                // destination with a mixed range when it is reused.
                destination.Id2From = source.Id2From;
                destination.Id2To = source.Id2To;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Writes the exception to Serilog with an empty message and rethrows it with its
                // original stack. The method is not async, so callers see the exception
                // synchronously and not through the returned task.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Business-to-business copy. The result belongs to contextGuid, whatever context the
        /// source has.
        /// </summary>
        public Task<SanadStatusReportBusiness> MapAsync(string contextGuid, SanadStatusReportBusiness source, SanadStatusReportBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    // A new business report receives the context through its constructor.
                    destination = new SanadStatusReportBusiness(contextGuid);
                }

                // ContextGuid is assigned even when a destination was supplied, so reused objects
                // are moved into the caller's context.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Id = source.Id;
                destination.AsType = source.AsType;
                destination.Name = source.Name;
                destination.Description = source.Description;
                destination.MetaData = source.MetaData;
                destination.Status = source.Status;
                destination.ServerStatus = source.ServerStatus;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.ErrorMinutes = source.ErrorMinutes;
                destination.WarningMinutes = source.WarningMinutes;
                destination.Id2From = source.Id2From;
                destination.Id2To = source.Id2To;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Web-to-business mapping. It is the reverse of the first overload and adds the context on
        /// the business side.
        /// </summary>
        public Task<SanadStatusReportBusiness> MapAsync(string contextGuid, WebSanadStatusReport source, SanadStatusReportBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    // Creating the business report needs the context, unlike the web type.
                    destination = new SanadStatusReportBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Id = source.Id;
                destination.AsType = source.AsType;
                destination.Name = source.Name;
                destination.Description = source.Description;
                destination.MetaData = source.MetaData;
                destination.Status = source.Status;
                destination.ServerStatus = source.ServerStatus;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.ErrorMinutes = source.ErrorMinutes;
                destination.WarningMinutes = source.WarningMinutes;
                destination.Id2From = source.Id2From;
                destination.Id2To = source.Id2To;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// The list form of business-to-web. Each element goes through the matching item overload
        /// of this mapper.
        /// </summary>
        public Task<List<WebSanadStatusReport>> MapListAsync(string contextGuid, IEnumerable<SanadStatusReportBusiness> source, List<WebSanadStatusReport> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// The list form of the business-to-business copy.
        /// </summary>
        public Task<List<SanadStatusReportBusiness>> MapListAsync(string contextGuid, IEnumerable<SanadStatusReportBusiness> source, List<SanadStatusReportBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// The list form of web-to-business. Every resulting report is bound to contextGuid.
        /// </summary>
        public Task<List<SanadStatusReportBusiness>> MapListAsync(string contextGuid, IEnumerable<WebSanadStatusReport> source, List<SanadStatusReportBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

    }
}
