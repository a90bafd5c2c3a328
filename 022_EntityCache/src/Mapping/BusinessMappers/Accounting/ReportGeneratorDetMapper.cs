/*
 * Copies report-generator detail rows between the web entity and the business object, in both
 * directions and also business to business. Every direction copies the same five fields, and the
 * business targets also get the context guid. The methods are not async and finish the work before
 * they return, handing back the result through Task.FromResult. Exceptions are logged and rethrown
 * before any task exists, so they reach the caller directly rather than through the task. The list
 * overloads hand the collection and this mapper to MapperUtilities.MapListAsync.
 */
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    public class ReportGeneratorDetMapper : IItemAsyncMapper<ReportGeneratorDetBusiness, WebReportGeneratorDet>, IItemAsyncMapper<ReportGeneratorDetBusiness, ReportGeneratorDetBusiness>, IItemAsyncMapper<WebReportGeneratorDet, ReportGeneratorDetBusiness>
    {
        /// <summary>
        /// This shared singleton works because the mapper holds no per-call state.
        /// </summary>
        public static ReportGeneratorDetMapper Instance { get; private set; } = new ReportGeneratorDetMapper();
        /// <summary>
        /// Both Business-source overloads default the destination to null, so a call that omits it
        /// is ambiguous, and callers pass a typed destination to choose the target type.
        /// </summary>
        public Task<WebReportGeneratorDet> MapAsync(string contextGuid, ReportGeneratorDetBusiness source, WebReportGeneratorDet destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                // A null source returns a completed task holding null, whatever destination was
                // supplied.
                if (source == null) { destination = null; return Task.FromResult(destination); }
                if (destination is null) { destination = new WebReportGeneratorDet(); }
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ParameterName = source.ParameterName;
                destination.OrderIndex = source.OrderIndex;
                destination.Status = source.Status;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<ReportGeneratorDetBusiness> MapAsync(string contextGuid, ReportGeneratorDetBusiness source, ReportGeneratorDetBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null) { destination = null; return Task.FromResult(destination); }
                if (destination is null) { destination = new ReportGeneratorDetBusiness(contextGuid); }
                // A reused destination may belong to a different context, so the guid is
                // overwritten even though the constructor already set it for new objects.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ParameterName = source.ParameterName;
                destination.OrderIndex = source.OrderIndex;
                destination.Status = source.Status;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Web to business: an existing destination is updated in place, so a caller holding that
        /// reference sees the new field values.
        /// </summary>
        public Task<ReportGeneratorDetBusiness> MapAsync(string contextGuid, WebReportGeneratorDet source, ReportGeneratorDetBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null) { destination = null; return Task.FromResult(destination); }
                if (destination is null) { destination = new ReportGeneratorDetBusiness(contextGuid); }
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ParameterName = source.ParameterName;
                destination.OrderIndex = source.OrderIndex;
                destination.Status = source.Status;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// A call that omits the destination here meets the same ambiguity as the single-item
        /// overloads, because the next overload also defaults it. Naming a typed destination list
        /// selects this overload.
        /// </summary>
        public Task<List<WebReportGeneratorDet>> MapListAsync(string contextGuid, IEnumerable<ReportGeneratorDetBusiness> source, List<WebReportGeneratorDet> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, (short)20);
        }
        /// <summary>
        /// Business to business list copy: each item gets the context guid passed here, not the
        /// guid on its source.
        /// </summary>
        public Task<List<ReportGeneratorDetBusiness>> MapListAsync(string contextGuid, IEnumerable<ReportGeneratorDetBusiness> source, List<ReportGeneratorDetBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, (short)20);
        }

        public Task<List<ReportGeneratorDetBusiness>> MapListAsync(string contextGuid, IEnumerable<WebReportGeneratorDet> source, List<ReportGeneratorDetBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, (short)20);
        }
    }
}
