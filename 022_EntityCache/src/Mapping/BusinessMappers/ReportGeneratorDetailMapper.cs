/*
 * Converts report-generator detail records among ReportGeneratorDetBusiness and
 * WebReportGeneratorDet in three directions. Each direction copies Guid, Modified, OrderIndex,
 * ParameterName, ParameterType and Status. The directions that produce a business object also
 * assign the caller's contextGuid, so the result belongs to that context regardless of the source.
 * List conversion calls a MapListAsync extension on the source sequence and hands it this mapper.
 * Item mapping runs synchronously and returns already-completed tasks.
 */
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers
{
    /// <summary>
    /// Because two directions take a ReportGeneratorDetBusiness source, a call with such a source
    /// must name its destination type. It does this by passing a typed object or list, otherwise
    /// overload resolution is ambiguous.
    /// </summary>
    public class ReportGeneratorDetailMapper : IItemAsyncMapper<ReportGeneratorDetBusiness, WebReportGeneratorDet>,
                                            IItemAsyncMapper<ReportGeneratorDetBusiness, ReportGeneratorDetBusiness>,
                                            IItemAsyncMapper<WebReportGeneratorDet, ReportGeneratorDetBusiness>
    {
        #region  -- Instances --
        /// <summary>
        /// Shared instance; the mapper keeps no per-call state in fields.
        /// </summary>
        public static ReportGeneratorDetailMapper Instance { get; private set; } = new ReportGeneratorDetailMapper();

        #endregion

        #region  -- Mapping --

        /// <summary>
        /// Business-to-web mapping; Guid travels unchanged so both forms refer to the same detail,
        /// and the web object receives no context value.
        /// </summary>
        public Task<WebReportGeneratorDet> MapAsync(string contextGuid, ReportGeneratorDetBusiness source, WebReportGeneratorDet destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source short-circuits to a completed task with null, leaving any passed
                // destination unchanged.
                if (source == null) //source == null
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // Only when no destination is passed is a new WebReportGeneratorDet created;
                // otherwise the caller's object is overwritten field by field and returned.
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
                // Logs with an empty message and rethrows with throw;, so the caller sees the
                // original exception and stack trace, thrown synchronously because the method is
                // not async.
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<WebReportGeneratorDet>> MapListAsync(string contextGuid, IEnumerable<ReportGeneratorDetBusiness> source, List<WebReportGeneratorDet> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Extension call on the source sequence with this mapper as item mapper; the
            // destination list type fixes the result element type as WebReportGeneratorDet.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Copies one business detail onto another, keeping the source's Guid.
        /// </summary>
        public Task<ReportGeneratorDetBusiness> MapAsync(string contextGuid, ReportGeneratorDetBusiness source, ReportGeneratorDetBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null) //source == null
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
                // Assigned even to a caller-supplied destination, so the copy always ends in
                // contextGuid, not in the context of the source.
                destination.ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Business-to-business list form; differs from the overload above only in its
        /// List&lt;ReportGeneratorDetBusiness&gt; destination.
        /// </summary>
        public Task<List<ReportGeneratorDetBusiness>> MapListAsync(string contextGuid, IEnumerable<ReportGeneratorDetBusiness> source, List<ReportGeneratorDetBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Web-to-business mapping used for details received in web form; a new destination is
        /// created for contextGuid when none is passed.
        /// </summary>
        public Task<ReportGeneratorDetBusiness> MapAsync(string contextGuid, WebReportGeneratorDet source, ReportGeneratorDetBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null) //source == null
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
                // Stamps the context last, so both a fresh and a reused destination belong to
                // contextGuid.
                destination.ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Web-to-business list form, selected by its IEnumerable&lt;WebReportGeneratorDet&gt;
        /// source.
        /// </summary>
        public Task<List<ReportGeneratorDetBusiness>> MapListAsync(string contextGuid, IEnumerable<WebReportGeneratorDet> source, List<ReportGeneratorDetBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        #endregion

    }
}
