/*
 * Converts report-generator definitions between the business type ReportGeneratorBusiness and the
 * web type WebReportGenerator, and copies business definitions onto each other. In the two
 * cross-form directions the header values are copied first. The detail list is then converted by
 * awaiting ReportGeneratorDetailMapper.Instance with a fresh typed list, so the report and its
 * parameters are mapped in one call. The business-to-business copy is synchronous and covers
 * headers only. Every list overload calls MapperUtilities.MapListAsync with this mapper and a
 * final literal argument of 20.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace EntityCache.Mapping.BusinessMappers
{
    /// <summary>
    /// Two interfaces share a ReportGeneratorBusiness source; a MapAsync or MapListAsync call with
    /// such a source and no destination matches both and will not compile, so a typed destination
    /// is required.
    /// </summary>
    public class ReportGeneratorMapper
        : IItemAsyncMapper<ReportGeneratorBusiness, WebReportGenerator>,
            IItemAsyncMapper<ReportGeneratorBusiness, ReportGeneratorBusiness>,
            IItemAsyncMapper<WebReportGenerator, ReportGeneratorBusiness>
    {
        /// <summary>
        /// Shared, field-free instance usable by every caller.
        /// </summary>
        public static ReportGeneratorMapper Instance { get; private set; } = new();

        /// <summary>
        /// Async business-to-web mapping; exceptions from copying or from the awaited detail mapper
        /// are logged, rethrown and delivered through the returned task.
        /// </summary>
        public async Task<WebReportGenerator> MapAsync(
            string contextGuid,
            ReportGeneratorBusiness source,
            WebReportGenerator destination = null,
            string tranName = "",
            CancellationToken token = default
        )
        {
            try
            {
                // A null source returns null without mapping details or touching destination.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // Reuses the caller's WebReportGenerator when one is passed, so its earlier values
                // are overwritten, not merged.
                destination ??= new WebReportGenerator();
                destination.Guid = source.Guid;
                destination.Version = source.Version;
                destination.Description = source.Description;
                destination.LastUpdate = source.LastUpdate;
                destination.Rpt = source.Rpt;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Title = source.Title;
                destination.Document = source.Document;
                destination.Type = source.Type;
                // The new List<WebReportGeneratorDet>() argument picks the business-to-web detail
                // overload and makes webReportGeneratorDet a fresh list instead of appending to an
                // old one.
                destination.webReportGeneratorDet = await ReportGeneratorDetailMapper.Instance.MapListAsync(
                    contextGuid,
                    source.DetList,
                    new List<WebReportGeneratorDet>(),
                    tranName,
                    token
                );
            }
            catch (System.Exception exc)
            {
                // Logged with an empty template and rethrown by throw;, which keeps the original
                // stack trace.
                Log.Error(exc, "");
                throw;
            }

            return destination;
        }

        /// <summary>
        /// Business-to-web list overload, separated from its business-to-business sibling only by
        /// the List&lt;WebReportGeneratorDet&gt; destination.
        /// </summary>
        public Task<List<WebReportGenerator>> MapListAsync(
            string contextGuid,
            IEnumerable<ReportGeneratorBusiness> source,
            List<WebReportGenerator> destination = null,
            string tranName = "",
            CancellationToken token = default
        )
        {
            // Arguments are positional here, so their order must match
            // MapperUtilities.MapListAsync: source, contextGuid, mapper, destination, tranName,
            // then 20.
            return MapperUtilities.MapListAsync(
                source,
                contextGuid,
                this,
                destination,
                tranName,
                20
            );
        }

        /// <summary>
        /// Async web-to-business mapping; a new destination is created for contextGuid when none is
        /// passed.
        /// </summary>
        public async Task<ReportGeneratorBusiness> MapAsync(
            string contextGuid,
            WebReportGenerator source,
            ReportGeneratorBusiness destination = null,
            string tranName = "",
            CancellationToken token = default
        )
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // Target-typed new builds a ReportGeneratorBusiness for contextGuid only when
                // destination is null.
                destination ??= new(contextGuid);
                destination.Guid = source.Guid;
                destination.Version = source.Version;
                destination.Description = source.Description;
                destination.LastUpdate = source.LastUpdate;
                destination.Rpt = source.Rpt;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Title = source.Title;
                destination.Document = source.Document;
                destination.Type = source.Type;
                // A fresh List<ReportGeneratorDetBusiness> selects the web-to-business detail
                // overload, which stamps contextGuid on each detail it maps, and replaces any
                // earlier DetList.
                destination.DetList = await ReportGeneratorDetailMapper.Instance.MapListAsync(
                    contextGuid,
                    source.webReportGeneratorDet,
                    new List<ReportGeneratorDetBusiness>(),
                    tranName,
                    token
                );

                // Runs after the awaited detail mapping, so if detail conversion throws,
                // ContextGuid keeps its previous value.
                destination.ContextGuid = contextGuid;
            }
            catch (System.Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }

            return destination;
        }

        /// <summary>
        /// Business-to-business list overload, selected by its List&lt;ReportGeneratorBusiness&gt;
        /// destination.
        /// </summary>
        public Task<List<ReportGeneratorBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<ReportGeneratorBusiness> source,
            List<ReportGeneratorBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default
        )
        {
            return MapperUtilities.MapListAsync(
                source,
                contextGuid,
                this,
                destination,
                tranName,
                20
            );
        }

        /// <summary>
        /// Synchronous header copy between business objects; it returns a completed task and lets
        /// exceptions reach the caller directly.
        /// </summary>
        public Task<ReportGeneratorBusiness> MapAsync(
            string contextGuid,
            ReportGeneratorBusiness source,
            ReportGeneratorBusiness destination = null,
            string tranName = "",
            CancellationToken token = default
        )
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                destination ??= new(contextGuid);
                destination.Guid = source.Guid;
                destination.Version = source.Version;
                destination.Description = source.Description;
                destination.LastUpdate = source.LastUpdate;
                destination.Rpt = source.Rpt;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Title = source.Title;
                destination.Document = source.Document;
                destination.Type = source.Type;

                // DetList is not assigned in this direction, so a reused destination keeps its own
                // detail list.
                destination.ContextGuid = contextGuid;
            }
            catch (System.Exception exc)
            {
                Log.Error(exc, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Web-to-business list overload, picked by its IEnumerable&lt;WebReportGenerator&gt;
        /// source.
        /// </summary>
        public Task<List<ReportGeneratorBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<WebReportGenerator> source,
            List<ReportGeneratorBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default
        )
        {
            return MapperUtilities.MapListAsync(
                source,
                contextGuid,
                this,
                destination,
                tranName,
                20
            );
        }
    }
}
