/*
 * Maps product-selection records between PrdSelectedBusiness and WebPrdSelected, and from one
 * business record to another, through three MapAsync overloads and three matching MapListAsync
 * overloads. A single-item call yields null for a null source. Otherwise it reuses or creates the
 * destination and copies Guid, Modified, Code, Title, Type, UserGuid and Description. Both
 * business-producing overloads also set ContextGuid from the argument and convert detail rows with
 * PrdSelectedDetListMapper. List calls go through MapperUtilities.MapListAsync, which receives
 * this object as the item mapper. Each single-item method logs any exception through Serilog and
 * rethrows it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    /// <summary>
    /// Because the class implements three mapper interfaces, one instance can be handed to generic
    /// helpers for any of the three directions.
    /// </summary>
    public class PrdSelectedMapper :
        IItemAsyncMapper<PrdSelectedBusiness, WebPrdSelected>,
        IItemAsyncMapper<PrdSelectedBusiness, PrdSelectedBusiness>,
        IItemAsyncMapper<WebPrdSelected, PrdSelectedBusiness>
    {
        /// <summary>
        /// Shared instance. There is no per-call state on the class, so repeated use through
        /// Instance works only on the arguments given.
        /// </summary>
        public static PrdSelectedMapper Instance { get; private set; } = new PrdSelectedMapper();

        /// <summary>
        /// Business-to-web mapping of scalar fields only. DetList is not mapped and contextGuid is
        /// not read. The method runs synchronously and returns a completed task.
        /// </summary>
        public Task<WebPrdSelected> MapAsync(
            string contextGuid,
            PrdSelectedBusiness source,
            WebPrdSelected destination = null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                // The parameter is reset locally, so a caller-supplied destination is not altered
                // when source is null.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A non-null destination keeps its identity and only has its fields overwritten.
                if (destination == null)
                {
                    destination = new WebPrdSelected();
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Code = source.Code;
                destination.Title = source.Title;
                destination.Type = source.Type;
                destination.UserGuid = source.UserGuid;
                destination.Description = source.Description;
                return Task.FromResult(destination);
            }
            catch (Exception exp)
            {
                // The bare throw rethrows the same exception with its stack trace. Since the
                // method is not async, the caller sees it at call time, not on await.
                Log.Error(exp, "");
                throw;
            }
        }

        /// <summary>
        /// Business-to-business copy. Unlike the web mapping, this one also carries ContextGuid and
        /// detail rows.
        /// </summary>
        public async Task<PrdSelectedBusiness> MapAsync(
            string contextGuid,
            PrdSelectedBusiness source,
            PrdSelectedBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new PrdSelectedBusiness(contextGuid);
                }

                // Overwrites ContextGuid even on a supplied destination, so the result always
                // carries the context of this call.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Code = source.Code;
                destination.Title = source.Title;
                destination.Type = source.Type;
                destination.UserGuid = source.UserGuid;
                destination.Description = source.Description;
                // Skips detail mapping when DetList is null or empty. With three rows, all three
                // are converted in one list call and added together.
                if (source.DetList?.Any() == true)
                {
                    // The helper fills a new list, so rows already in destination are not passed
                    // through the detail mapper again; the converted rows are then added with
                    // AddRangeToDetList.
                    var detList =
                        await PrdSelectedDetListMapper.Instance.MapListAsync(contextGuid,
                            source.DetList, new List<PrdSelectedDetListBusiness>(), tranName, token);
                    destination.AddRangeToDetList(detList);
                }

                return destination;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }

        /// <summary>
        /// Web-to-business conversion with the same field copy and the same ContextGuid rule as the
        /// business overload.
        /// </summary>
        public async Task<PrdSelectedBusiness> MapAsync(
            string contextGuid,
            WebPrdSelected source,
            PrdSelectedBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new PrdSelectedBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Code = source.Code;
                destination.Title = source.Title;
                destination.Type = source.Type;
                destination.UserGuid = source.UserGuid;
                destination.Description = source.Description;
                // Tests only for null: an empty list is still sent to the detail mapper and then
                // added, which adds nothing when no rows come back.
                if (source.DetList != null)
                {
                    var detList =
                        await PrdSelectedDetListMapper.Instance.MapListAsync(contextGuid,
                            source.DetList, new List<PrdSelectedDetListBusiness>(), tranName, token);
                    destination.AddRangeToDetList(detList);
                }

                return destination;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }

        /// <summary>
        /// The explicit type arguments decide which of the three item interfaces this is passed as.
        /// The trailing 20 is handed to the helper as given, and token is not forwarded.
        /// </summary>
        public Task<List<WebPrdSelected>> MapListAsync(string contextGuid,
            IEnumerable<PrdSelectedBusiness> source,
            List<WebPrdSelected> destination = null,
            string tranName = "", CancellationToken token = default) =>
            MapperUtilities.MapListAsync<PrdSelectedBusiness, WebPrdSelected>
            (source, contextGuid, this, destination, tranName, 20);

        /// <summary>
        /// Same delegation for business-to-business lists; each item reaches the business MapAsync
        /// overload above.
        /// </summary>
        public Task<List<PrdSelectedBusiness>> MapListAsync(string contextGuid,
            IEnumerable<PrdSelectedBusiness> source,
            List<PrdSelectedBusiness> destination = null,
            string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync<PrdSelectedBusiness, PrdSelectedBusiness>(
                source, contextGuid, this, destination, tranName, 20);

        /// <summary>
        /// Same delegation for web-to-business lists; each item reaches the WebPrdSelected overload
        /// above.
        /// </summary>
        public Task<List<PrdSelectedBusiness>> MapListAsync(string contextGuid, IEnumerable<WebPrdSelected> source,
            List<PrdSelectedBusiness> destination = null,
            string tranName = "", CancellationToken token = default) =>
            MapperUtilities.MapListAsync<WebPrdSelected, PrdSelectedBusiness>(source, contextGuid, this, destination,
                tranName, 20);
    }
}
