/*
 * Converts status report records among SanadStatusReportBusiness and WebSanadStatusReport. It also
 * wraps a business report into a WebEntitySync packet whose payload is the web form, serialized to
 * JSON and GZip-compressed. The three plain directions copy the same eighteen fields by
 * assignment, and business targets take ContextGuid from the argument. The packet mapping reuses
 * the business-to-web overload and then serializes its result. All other item overloads are
 * synchronous and return completed tasks. The list overloads, including one for packets, give
 * sequences and this mapper to MapperUtilities.
 */
using EntityCache.Business.Report;
using PacketParser;
using PacketParser.Compression;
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
    /// Three overloads take a SanadStatusReportBusiness source and differ only in destination type:
    /// web report, business copy and WebEntitySync. Any call with such a source must pass a typed
    /// destination to choose one.
    /// </summary>
    public class SanadStatusReportMapper : IItemAsyncMapper<SanadStatusReportBusiness, WebSanadStatusReport>
        , IItemAsyncMapper<SanadStatusReportBusiness, SanadStatusReportBusiness>
        , IItemAsyncMapper<WebSanadStatusReport, SanadStatusReportBusiness>
        , IItemAsyncMapper<SanadStatusReportBusiness, WebEntitySync>
    {
        #region SanadStatusReportBusiness wit EF

        /// <summary>
        /// Business-to-web mapping. It is also the step that builds the payload for the
        /// WebEntitySync packet below.
        /// </summary>
        public Task<WebSanadStatusReport> MapAsync(string contextGuid,
            SanadStatusReportBusiness source,
            WebSanadStatusReport destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                // A null source gives a completed null result, and any supplied destination is
                // neither changed nor returned.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    destination = new WebSanadStatusReport();
                }

                // Identity and modification values are carried over unchanged, so the web record
                // names the same entity as the business one.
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
                // The Id2From and Id2To pair is copied together with the other fields, so a reused
                // destination takes the source's full range.
                destination.Id2From = source.Id2From;
                destination.Id2To = source.Id2To;

            }
            catch (Exception exp)
            {
                // Logged through Serilog with an empty message, then rethrown with a bare throw,
                // which keeps the stack. Since the method is not async, the caller gets the
                // exception directly.
                Log.Error(exp, "");
                throw;
            }
            // Normal completion returns after the try block. The null case has already returned
            // inside it.
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Business-to-business copy. ContextGuid comes from the argument, so a copy made for
        /// another context belongs to that context.
        /// </summary>
        public Task<SanadStatusReportBusiness> MapAsync(string contextGuid,
            SanadStatusReportBusiness source,
            SanadStatusReportBusiness destination = default,
            string tranName = "",
            CancellationToken token = default)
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
                    // New business reports get the context through the constructor. It is then set
                    // again below, which also covers reused destinations.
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

            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Web-to-business mapping. It copies the same eighteen fields and binds the result to
        /// contextGuid.
        /// </summary>
        public Task<SanadStatusReportBusiness> MapAsync(string contextGuid,
            WebSanadStatusReport source,
            SanadStatusReportBusiness destination = default,
            string tranName = "",
            CancellationToken token = default)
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
                    // The business type requires the context when it is created here.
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

            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        #endregion SanadStatusReportBusiness wit EF

        /// <summary>
        /// Builds a WebEntitySync packet for one business report. Envelope fields come straight
        /// from the source, and the whole report travels as compressed JSON in SerializedData.
        /// Unlike the other overloads this method is async, so exceptions after logging surface
        /// through the returned task.
        /// </summary>
        public async Task<WebEntitySync> MapAsync(string contextGuid,
            SanadStatusReportBusiness source,
            WebEntitySync destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                // A null source yields a null packet, and a destination the caller supplied is
                // dropped.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                if (destination == null)
                {
                    destination = new WebEntitySync();
                }

                // Guid and Modified are repeated on the envelope, so the packet can be identified
                // without decompressing the payload.
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;

                // Type and Part are fixed to the SanadStatusReport values, which tag the packet as
                // this entity kind whatever the source holds.
                destination.Type = PacketType.SanadStatusReport;
                destination.Part = EntityPart.SanadStatusReport;
                destination.ServerStatus = source.ServerStatus;
                // Passing a new WebSanadStatusReport picks the business-to-web overload out of the
                // three with this source type. A fresh object is used each time, so no earlier
                // payload can leak into this one.
                WebSanadStatusReport webSanadStatusReport = await MapAsync(contextGuid, source, new WebSanadStatusReport(), tranName, token);
                // The web report is turned into JSON bytes by Json.ToBytesJson, then compressed
                // with GZip.Compress. Serialization has to happen after the web copy is filled in,
                // or the payload would miss fields.
                destination.SerializedData = await GZip.Compress(Json.ToBytesJson(webSanadStatusReport));
            }
            catch (Exception exp)
            {
                // Logged with an empty message and rethrown. Inside this async method the rethrow
                // faults the returned task instead of throwing at the call.
                Log.Error(exp, "");
                throw;
            }
            // Returns the filled packet, either the caller's object or the new one created above.
            return destination;
        }

        #region Helper

        /// <summary>
        /// The list form of business-to-web mapping.
        /// </summary>
        public Task<List<WebSanadStatusReport>> MapListAsync(
            string contextGuid,
            IEnumerable<SanadStatusReportBusiness> source,
            List<WebSanadStatusReport> destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// The list form of the business-to-business copy.
        /// </summary>
        public Task<List<SanadStatusReportBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<SanadStatusReportBusiness> source,
            List<SanadStatusReportBusiness> destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// The list form of web-to-business mapping. Every element gets contextGuid.
        /// </summary>
        public Task<List<SanadStatusReportBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<WebSanadStatusReport> source,
            List<SanadStatusReportBusiness> destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        /// <summary>
        /// Turns a sequence of business reports into WebEntitySync packets. Each element is
        /// serialized and compressed through the async packet overload.
        /// </summary>
        public Task<List<WebEntitySync>> MapListAsync(string contextGuid, IEnumerable<SanadStatusReportBusiness> source, List<WebEntitySync> destination = default, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        #endregion Helper

        #region Singleton
        /// <summary>
        /// Shared instance. The class has no instance fields, so concurrent callers can use it, and
        /// only this class can reassign it.
        /// </summary>
        public static SanadStatusReportMapper Instance { get; private set; } = new SanadStatusReportMapper();
        #endregion Singleton

    }
}
