/*
 * Copies report generator records from the business type ReportGeneratorBusiness to the web type
 * WebReportGenerator, from the web type back to the business type, and from one business object
 * into another. Each single-item MapAsync fills the destination the caller passes, or a new one,
 * and returns it. Each MapListAsync hands the whole sequence to MapperUtilities together with this
 * mapper, so every element goes back through the item overload whose types match. Only the
 * business-to-business path is truly asynchronous, because it awaits ReportGeneratorDetMapper for
 * DetList. The other two paths return completed tasks.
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
    /// <summary>
    /// Two overloads take a ReportGeneratorBusiness source and differ only in the destination type.
    /// Callers must therefore pass a typed destination, even a typed null, so that the compiler can
    /// choose between them.
    /// </summary>
    public class ReportGeneratorMapper : IItemAsyncMapper<ReportGeneratorBusiness, WebReportGenerator>
                                , IItemAsyncMapper<ReportGeneratorBusiness, ReportGeneratorBusiness>
                                , IItemAsyncMapper<WebReportGenerator, ReportGeneratorBusiness>
    {
        /// <summary>
        /// The mapper has no instance fields, so every caller can share this one object. The
        /// private setter keeps the reference from being replaced outside the class.
        /// </summary>
        public static ReportGeneratorMapper Instance { get; private set; } = new ReportGeneratorMapper();

        #region IMapper<ReportGeneratorBusiness, WebReportGenerator>

        /// <summary>
        /// Copies the nine scalar fields into the web form. A null source gives a completed task
        /// that holds null and leaves any passed destination alone. Otherwise the passed
        /// destination is overwritten and the same instance is returned.
        /// </summary>
        public Task<WebReportGenerator> MapAsync(string contextGuid, ReportGeneratorBusiness source, WebReportGenerator destination = null, string tranName = "", CancellationToken token = new CancellationToken())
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
                    destination = new WebReportGenerator();
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Title = source.Title;
                destination.Description = source.Description;
                destination.Rpt = source.Rpt;
                destination.Version = source.Version;
                destination.LastUpdate = source.LastUpdate;
                destination.Type = source.Type;
                destination.Document = source.Document;


            }
            catch (Exception exp)
            {
                // Logs the exception with an empty message template, then `throw;` rethrows it
                // with its original stack trace, so the caller still sees the failure.
                Log.Error(exp, "");
                throw;
            }

            // Task.FromResult wraps the result without an async state machine, since nothing on
            // this path awaits.
            return Task.FromResult(destination);
        }
        #endregion

        #region IMapper<ReportGeneratorBusiness, ReportGeneratorBusiness>

        /// <summary>
        /// On a business-to-business copy, ContextGuid is always set to the caller's value, even on
        /// a reused destination. This means an object first built for another context ends up in
        /// the new one.
        /// </summary>
        public async Task<ReportGeneratorBusiness> MapAsync(string contextGuid, ReportGeneratorBusiness source, ReportGeneratorBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {
                if (source is null)
                {
                    destination = default;
                    return destination;
                }

                if (destination is null)
                {
                    // The constructor already receives the context, but the assignment below is
                    // still needed when the caller supplies its own destination.
                    destination = new ReportGeneratorBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Title = source.Title;
                destination.Description = source.Description;
                destination.Rpt = source.Rpt;
                destination.Version = source.Version;
                destination.LastUpdate = source.LastUpdate;
                destination.Type = source.Type;
                destination.Document = source.Document;

                // The detail mapper maps the detail rows into a fresh list, using the same
                // context, transaction name and token. That list then replaces whatever DetList
                // the destination held. The returned object is complete only after every detail
                // row has been awaited.
                destination.DetList = await ReportGeneratorDetMapper.Instance.MapListAsync(contextGuid, source.DetList, new List<ReportGeneratorDetBusiness>(), tranName, token);


            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }

            return destination;
        }
        #endregion

        #region IMapper<WebReportGenerator, ReportGeneratorBusiness>

        /// <summary>
        /// Copies the same nine fields from the web form. No detail list is read here, and
        /// ContextGuid is set last, after the field copies.
        /// </summary>
        public Task<ReportGeneratorBusiness> MapAsync(string contextGuid, WebReportGenerator source, ReportGeneratorBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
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
                    destination = new ReportGeneratorBusiness(contextGuid);
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Title = source.Title;
                destination.Description = source.Description;
                destination.Rpt = source.Rpt;
                destination.Version = source.Version;
                destination.LastUpdate = source.LastUpdate;
                destination.Type = source.Type;
                destination.Document = source.Document;


                destination.ContextGuid = contextGuid;


            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }

            return Task.FromResult(destination);
        }
        #endregion

        #region IMapperList<ReportGeneratorBusiness, WebReportGenerator>

        /// <summary>
        /// Passes this mapper to MapperUtilities so that it can call back into the business-to-web
        /// item overload for each element. Note that contextGuid moves to the second argument
        /// position in that call.
        /// </summary>
        public Task<List<WebReportGenerator>> MapListAsync(string contextGuid, IEnumerable<ReportGeneratorBusiness> source, List<WebReportGenerator> destination = null, string tranName = "", CancellationToken token = new CancellationToken()) => MapperUtilities.MapListAsync<ReportGeneratorBusiness, WebReportGenerator>(source, contextGuid, this, destination, tranName);
        #endregion

        #region IMapperList<ReportGeneratorBusiness, ReportGeneratorBusiness>

        /// <summary>
        /// Each element goes through the business-to-business overload, so DetList is also mapped
        /// for every item in the list.
        /// </summary>
        public Task<List<ReportGeneratorBusiness>> MapListAsync(string contextGuid, IEnumerable<ReportGeneratorBusiness> source, List<ReportGeneratorBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken()) => MapperUtilities.MapListAsync<ReportGeneratorBusiness, ReportGeneratorBusiness>(source, contextGuid, this, destination, tranName);
        #endregion

        #region IMapperList<WebReportGenerator, ReportGeneratorBusiness>

        /// <summary>
        /// Each incoming web record goes through the web-to-business overload above.
        /// </summary>
        public Task<List<ReportGeneratorBusiness>> MapListAsync(string contextGuid, IEnumerable<WebReportGenerator> source, List<ReportGeneratorBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken()) => MapperUtilities.MapListAsync<WebReportGenerator, ReportGeneratorBusiness>(source, contextGuid, this, destination, tranName);
        #endregion

    }
}
