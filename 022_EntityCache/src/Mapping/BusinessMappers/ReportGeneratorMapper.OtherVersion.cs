/*
 * Converts report-generator definitions between ReportGeneratorBusiness and WebReportGenerator,
 * and copies one business definition onto another. The two cross-form directions first copy the
 * header values (Version, Description, LastUpdate, Rpt, Modified, Status, Title, Document, Type).
 * They then await ReportGeneratorDetailMapper.Instance to convert the detail list, so a report
 * travels with its parameters. The business-to-business copy handles header values only and never
 * touches the detail list. The list overloads pass this mapper to MapperUtilities.MapListAsync.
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
    /// The class implements three directions; two of them take a ReportGeneratorBusiness source and
    /// differ only in destination type, so callers must pass a typed destination to choose one.
    /// </summary>
    public class ReportGeneratorMapper : IItemAsyncMapper<ReportGeneratorBusiness, WebReportGenerator>, IItemAsyncMapper<ReportGeneratorBusiness, ReportGeneratorBusiness>, IItemAsyncMapper<WebReportGenerator, ReportGeneratorBusiness>
    {
        /// <summary>
        /// One shared instance, holding no fields of its own.
        /// </summary>
        public static ReportGeneratorMapper Instance { get; private set; } = new ReportGeneratorMapper();
        /// <summary>
        /// Async because it awaits the detail conversion; any exception, including one raised by
        /// the detail mapper, is logged, rethrown and surfaces through the returned task.
        /// </summary>
        public async Task<WebReportGenerator> MapAsync(string contextGuid, ReportGeneratorBusiness source, WebReportGenerator destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {

            try
            {
                // For a null source, null is returned at once, before any detail mapping, and
                // destination is not modified.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                if (destination == null)
                {
                    destination = new WebReportGenerator();
                }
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
                // A fresh empty List<WebReportGeneratorDet> is passed, which both selects the
                // business-to-web detail overload and replaces whatever detail list the
                // destination held before.
                destination.webReportGeneratorDet = await ReportGeneratorDetailMapper.Instance.MapListAsync(contextGuid, source.DetList, new List<WebReportGeneratorDet>(), tranName, token);
            }
            catch (Exception ex)
            {
                // Logged with an empty template, then rethrown with throw; so the stack trace is
                // kept.
                Serilog.Log.Error(ex, "");
                throw;
            }
            return destination;
        }

        /// <summary>
        /// Business-to-web list form, told apart from the business-to-business list overload by its
        /// List&lt;WebReportGeneratorDet&gt; destination.
        /// </summary>
        public Task<List<WebReportGenerator>> MapListAsync(string contextGuid, IEnumerable<ReportGeneratorBusiness> source, List<WebReportGenerator> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync(source: source, contextGuid: contextGuid, mapper: this, destination: destination, tranName: tranName);
        }
        /// <summary>
        /// Web-to-business direction, also async because it awaits the detail mapper.
        /// </summary>
        public async Task<ReportGeneratorBusiness> MapAsync(string contextGuid, WebReportGenerator source, ReportGeneratorBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                if (destination == null)
                {
                    // A new destination is built with contextGuid; a caller-supplied one is
                    // overwritten in place.
                    destination = new ReportGeneratorBusiness(contextGuid);
                }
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
                // Details go through the web-to-business detail overload into a new list assigned
                // to DetList; that overload stamps contextGuid on each detail it maps.
                destination.DetList = await ReportGeneratorDetailMapper.Instance.MapListAsync(contextGuid, source.webReportGeneratorDet, new List<ReportGeneratorDetBusiness>(), tranName, token);

                // Set only after the awaited detail mapping succeeds; if that mapping throws,
                // ContextGuid is left as it was.
                destination.ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            return destination;
        }
        /// <summary>
        /// Business-to-business list form, selected by its List&lt;ReportGeneratorBusiness&gt;
        /// destination.
        /// </summary>
        public Task<List<ReportGeneratorBusiness>> MapListAsync(string contextGuid, IEnumerable<ReportGeneratorBusiness> source, List<ReportGeneratorBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync(source: source, contextGuid: contextGuid, mapper: this, destination: destination, tranName: tranName);
        }
        /// <summary>
        /// Header-only copy that runs synchronously: DetList is never assigned here, so a
        /// caller-supplied destination keeps its own detail list and a new one keeps whatever its
        /// constructor set.
        /// </summary>
        public Task<ReportGeneratorBusiness> MapAsync(string contextGuid, ReportGeneratorBusiness source, ReportGeneratorBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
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
                    destination = new ReportGeneratorBusiness(contextGuid);
                }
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
        /// Web-to-business list form, chosen by its IEnumerable&lt;WebReportGenerator&gt; source.
        /// </summary>
        public Task<List<ReportGeneratorBusiness>> MapListAsync(string contextGuid, IEnumerable<WebReportGenerator> source, List<ReportGeneratorBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync(source: source, contextGuid: contextGuid, mapper: this, destination: destination, tranName: tranName);
        }
    }
}
