/*
 * Maps product technical records between PrdTechnicalBusiness and WebPrdTechnical, and from one
 * business record to another. A single-item MapAsync yields null for a null source. Otherwise it
 * fills the supplied destination, or a new one, with Guid, Modified, Status, ProductGuid, Code,
 * Name and TechnicalType. The business-producing overloads also set ContextGuid from the argument.
 * No detail rows exist here, so each item call finishes synchronously inside Task.FromResult. The
 * MapListAsync overloads delegate to MapperUtilities.MapListAsync with explicit type arguments and
 * this object as the item mapper.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    /// <summary>
    /// Implementing all three mapper interfaces lets one shared object stand in for every direction
    /// when passed to generic helpers.
    /// </summary>
    public class PrdTechnicalMapper :
        IItemAsyncMapper<PrdTechnicalBusiness, WebPrdTechnical>,
        IItemAsyncMapper<PrdTechnicalBusiness, PrdTechnicalBusiness>,
        IItemAsyncMapper<WebPrdTechnical, PrdTechnicalBusiness>
    {
        /// <summary>
        /// Shared instance. The class holds no fields, so nothing carries over between calls.
        /// </summary>
        public static PrdTechnicalMapper Instance { get; private set; } = new PrdTechnicalMapper();

        /// <summary>
        /// Business-to-web copy of seven scalar fields. contextGuid is not used because the web
        /// entity gets no context field here.
        /// </summary>
        public Task<WebPrdTechnical> MapAsync(string contextGuid,
            PrdTechnicalBusiness source,
            WebPrdTechnical destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // Returns a completed task holding null. The local reassignment leaves any
                // destination object the caller supplied unchanged.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A supplied destination keeps its identity and has its fields overwritten.
                if (destination == null)
                {
                    destination = new WebPrdTechnical();
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.ProductGuid = source.ProductGuid;
                destination.Code = source.Code;
                destination.Name = source.Name;
                destination.TechnicalType = source.TechnicalType;
                return Task.FromResult(destination);
            }
            catch (Exception exp)
            {
                // Logs with an empty message template and rethrows with the original stack trace.
                // Since the method is not async, the caller gets the exception at call time.
                Log.Error(exp, "");
                throw;
            }
        }

        /// <summary>
        /// Business-to-business copy. ContextGuid is assigned after the other fields and comes from
        /// the argument, not from source.
        /// </summary>
        public Task<PrdTechnicalBusiness> MapAsync(
            string contextGuid,
            PrdTechnicalBusiness source, PrdTechnicalBusiness destination = null,
            string tranName = "", CancellationToken token = default)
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
                    destination = new PrdTechnicalBusiness(contextGuid);
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.ProductGuid = source.ProductGuid;
                destination.Code = source.Code;
                destination.Name = source.Name;
                destination.TechnicalType = source.TechnicalType;
                // Overwrites the context of a supplied destination too, so the result always
                // matches this call's contextGuid.
                destination.ContextGuid = contextGuid;
                return Task.FromResult(destination);
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }

        /// <summary>
        /// Web-to-business conversion of the same seven fields. The context is set before the field
        /// copy.
        /// </summary>
        public Task<PrdTechnicalBusiness> MapAsync(string contextGuid,
            WebPrdTechnical source, PrdTechnicalBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new PrdTechnicalBusiness(contextGuid);
                }

                // Required for a caller-supplied destination, which may have been constructed for
                // another context.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.ProductGuid = source.ProductGuid;
                destination.Code = source.Code;
                destination.Name = source.Name;
                destination.TechnicalType = source.TechnicalType;
                return Task.FromResult(destination);
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }

        /// <summary>
        /// Explicit type arguments choose which item interface this is used as, here business to
        /// web. The final 20 goes to the helper unchanged, and token is not forwarded.
        /// </summary>
        public Task<List<WebPrdTechnical>> MapListAsync(string contextGuid,
            IEnumerable<PrdTechnicalBusiness> source, List<WebPrdTechnical> destination = null,
            string tranName = "", CancellationToken token = default) =>
            MapperUtilities.MapListAsync<PrdTechnicalBusiness, WebPrdTechnical>
            (source, contextGuid, this, destination, tranName, 20);


        /// <summary>
        /// Business-to-business list mapping; each element reaches the business MapAsync overload
        /// with the same extra arguments.
        /// </summary>
        public Task<List<PrdTechnicalBusiness>> MapListAsync(string contextGuid,
            IEnumerable<PrdTechnicalBusiness> source, List<PrdTechnicalBusiness> destination = null,
            string tranName = "", CancellationToken token = default) =>
            MapperUtilities.MapListAsync<PrdTechnicalBusiness, PrdTechnicalBusiness>
            (source, contextGuid, this, destination, tranName, 20);


        /// <summary>
        /// Web-to-business list mapping; each element reaches the WebPrdTechnical overload above.
        /// </summary>
        public Task<List<PrdTechnicalBusiness>> MapListAsync(string contextGuid, IEnumerable<WebPrdTechnical> source,
            List<PrdTechnicalBusiness> destination = null,
            string tranName = "", CancellationToken token = default) =>
            MapperUtilities.MapListAsync<WebPrdTechnical, PrdTechnicalBusiness>
            (source, contextGuid, this, destination, tranName, 20);
    }
}
