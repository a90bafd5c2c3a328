/*
 * Converts report-generator parameter details between the business form ReportGeneratorDetBusiness
 * and the wire form WebReportGeneratorDet, and copies one business detail onto another. Every
 * MapAsync overload copies the same six values: Guid, Modified, OrderIndex, ParameterName,
 * ParameterType and Status. Only the overloads that produce a business object also stamp
 * ContextGuid. The list overloads pass this mapper to MapperUtilities.MapListAsync, and the
 * report-generator mapper calls them to convert a report's detail list. All item mapping is
 * synchronous and ends in completed tasks.
 */
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.BusinessLogic;

namespace EntityCache.Mapping.BusinessMappers
{
    /// <summary>
    /// Two interfaces share ReportGeneratorDetBusiness as source. A call with a business source
    /// that omits destination, or passes a bare null, matches two overloads equally and does not
    /// compile. Callers therefore pass a typed destination such as an empty list.
    /// </summary>
    public class ReportGeneratorDetailMapper : IItemAsyncMapper<ReportGeneratorDetBusiness, WebReportGeneratorDet>, IItemAsyncMapper<ReportGeneratorDetBusiness, ReportGeneratorDetBusiness>, IItemAsyncMapper<WebReportGeneratorDet, ReportGeneratorDetBusiness>
    {
        /// <summary>
        /// Single shared mapper; with no instance state, one object serves all callers.
        /// </summary>
        public static ReportGeneratorDetailMapper Instance { get; private set; } = new ReportGeneratorDetailMapper();
        /// <summary>
        /// Business-to-web direction: Guid is copied, not regenerated, so the web object keeps the
        /// business object's identity; no context value is written on this side.
        /// </summary>
        public Task<WebReportGeneratorDet> MapAsync(string contextGuid, ReportGeneratorDetBusiness source, WebReportGeneratorDet destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {
                // Null source returns a finished task holding null; the destination argument is
                // ignored in that case.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    destination = new WebReportGeneratorDet();
                }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.OrderIndex = source.OrderIndex;
                destination.ParameterName = source.ParameterName;
                destination.ParameterType = source.ParameterType;
                destination.Status = source.Status;

            }
            catch (Exception ex)
            {
                // The exception is logged with an empty template and rethrown by throw;, keeping
                // its stack trace; as the method is not async it propagates synchronously.
                Serilog.Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Business-to-web list conversion through MapperUtilities.MapListAsync with this mapper;
        /// the List&lt;WebReportGeneratorDet&gt; destination type keeps it apart from the
        /// business-to-business list overload.
        /// </summary>
        public Task<List<WebReportGeneratorDet>> MapListAsync(string contextGuid, IEnumerable<ReportGeneratorDetBusiness> source, List<WebReportGeneratorDet> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync(source: source, contextGuid: contextGuid, mapper: this, destination: destination, tranName: tranName);
        }
        /// <summary>
        /// Business-to-business copy onto an existing or new ReportGeneratorDetBusiness; the same
        /// Guid is kept, so source and destination share identity.
        /// </summary>
        public Task<ReportGeneratorDetBusiness> MapAsync(string contextGuid, ReportGeneratorDetBusiness source, ReportGeneratorDetBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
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
                    destination = new ReportGeneratorDetBusiness(contextGuid);
                }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.OrderIndex = source.OrderIndex;
                destination.ParameterName = source.ParameterName;
                destination.ParameterType = source.ParameterType;
                destination.Status = source.Status;
                // Set even when the caller supplied the destination, so the copy is rebound to
                // contextGuid whatever context the source or the old destination had.
                destination.ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        public Task<List<ReportGeneratorDetBusiness>> MapListAsync(string contextGuid, IEnumerable<ReportGeneratorDetBusiness> source, List<ReportGeneratorDetBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync(source: source, contextGuid: contextGuid, mapper: this, destination: destination, tranName: tranName);
        }
        /// <summary>
        /// Web-to-business direction, the one used when a report arrives with its details in web
        /// form; the same six values are copied and the result is tied to contextGuid.
        /// </summary>
        public Task<ReportGeneratorDetBusiness> MapAsync(string contextGuid, WebReportGeneratorDet source, ReportGeneratorDetBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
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
                    destination = new ReportGeneratorDetBusiness(contextGuid);
                }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.OrderIndex = source.OrderIndex;
                destination.ParameterName = source.ParameterName;
                destination.ParameterType = source.ParameterType;
                destination.Status = source.Status;
                destination.ContextGuid = contextGuid;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        /// <summary>
        /// List form of the web-to-business direction; the IEnumerable&lt;WebReportGeneratorDet&gt;
        /// source type selects it.
        /// </summary>
        public Task<List<ReportGeneratorDetBusiness>> MapListAsync(string contextGuid, IEnumerable<WebReportGeneratorDet> source, List<ReportGeneratorDetBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync(source: source, contextGuid: contextGuid, mapper: this, destination: destination, tranName: tranName);

        }
    }
}
