/*
 * Moves product serial detail records between PrdSerialDetailBusiness and WebPrdSerialDetail, and
 * duplicates one business record onto another. Every direction copies Guid, MasterGuid, Modified,
 * DetailGuid, AsType, IsVorod and Ordinal by direct assignment. Business results also get
 * ContextGuid from the argument, and web results get no context. The work is synchronous, and the
 * results come back as completed tasks. The list overloads give sequences and this mapper to
 * MapperUtilities.MapListAsync.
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
    /// Both the business-to-business and the business-to-web overloads take a
    /// PrdSerialDetailBusiness source. An omitted destination argument therefore matches both, and
    /// callers must pass a typed destination.
    /// </summary>
    public class PrdSerailDetailMapper 
        : IItemAsyncMapper<PrdSerialDetailBusiness, WebPrdSerialDetail>
        , IItemAsyncMapper<PrdSerialDetailBusiness, PrdSerialDetailBusiness>
        , IItemAsyncMapper<WebPrdSerialDetail, PrdSerialDetailBusiness>
    {
        /// <summary>
        /// Process-wide shared mapper. The class has no instance fields, so one instance serves
        /// every caller, and only this class can replace it.
        /// </summary>
        public static PrdSerailDetailMapper Instance { get; private set; } = new PrdSerailDetailMapper();



        /// <summary>
        /// Builds or fills a business record from a web record and returns the filled object.
        /// </summary>
        public Task<PrdSerialDetailBusiness> MapAsync(string contextGuid, WebPrdSerialDetail source, PrdSerialDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source returns a completed null result, and the destination argument is
                // discarded.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    // The business type's constructor takes the context guid, so a newly created
                    // target is bound to the caller's context from the start.
                    destination = new PrdSerialDetailBusiness(contextGuid);
                }

                // Guid is copied and not generated, so the result has the same identity as the
                // source. MasterGuid and DetailGuid likewise keep the source's links.
                destination.Guid = source.Guid;
                destination.MasterGuid = source.MasterGuid;
                destination.Modified = source.Modified;
                destination.DetailGuid = source.DetailGuid;
                destination.AsType = source.AsType;
                destination.IsVorod = source.IsVorod;
                destination.Ordinal = source.Ordinal;
                // The context is set even on a supplied destination, replacing what it held
                // before.
                destination.ContextGuid = contextGuid;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // An empty-message Serilog entry is written, then the exception is rethrown with
                // its stack intact. The method is not async, so the throw reaches the caller
                // synchronously.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Copies one business record onto another. ContextGuid comes from the parameter, so the
        /// copy can belong to a different context than the source.
        /// </summary>
        public Task<PrdSerialDetailBusiness> MapAsync(string contextGuid, PrdSerialDetailBusiness source, PrdSerialDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new PrdSerialDetailBusiness(contextGuid);
                }

                destination.Guid = source.Guid;
                destination.MasterGuid = source.MasterGuid;
                destination.Modified = source.Modified;
                destination.DetailGuid = source.DetailGuid;
                destination.AsType = source.AsType;
                destination.IsVorod = source.IsVorod;
                destination.Ordinal = source.Ordinal;
                destination.ContextGuid = contextGuid;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Business-to-web copy. The seven fields are assigned, and no context exists on the web
        /// type.
        /// </summary>
        public Task<WebPrdSerialDetail> MapAsync(string contextGuid, PrdSerialDetailBusiness source, WebPrdSerialDetail destination = null, string tranName = "", CancellationToken token = default)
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
                    // The web type is built with its parameterless constructor.
                    destination = new WebPrdSerialDetail();
                }

                destination.Guid = source.Guid;
                destination.MasterGuid = source.MasterGuid;
                destination.Modified = source.Modified;
                destination.DetailGuid = source.DetailGuid;
                destination.AsType = source.AsType;
                destination.IsVorod = source.IsVorod;
                destination.Ordinal = source.Ordinal;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }



        /// <summary>
        /// Maps a web sequence into business records through the web-to-business item overload.
        /// </summary>
        public Task<List<PrdSerialDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<WebPrdSerialDetail> source, List<PrdSerialDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        /// <summary>
        /// Maps a business sequence into business copies.
        /// </summary>
        public Task<List<PrdSerialDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdSerialDetailBusiness> source, List<PrdSerialDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        /// <summary>
        /// Maps a business sequence into web records.
        /// </summary>
        public Task<List<WebPrdSerialDetail>> MapListAsync(string contextGuid, IEnumerable<PrdSerialDetailBusiness> source, List<WebPrdSerialDetail> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

    }
}
