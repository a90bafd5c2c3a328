/*
 * Converts product serial detail records among PrdSerialDetailBusiness and WebPrdSerialDetail.
 * Seven fields (Guid, MasterGuid, Modified, DetailGuid, AsType, IsVorod, Ordinal) are assigned
 * from source to destination. Business destinations then take ContextGuid from the argument. Each
 * single-item call finishes its work before returning and hands back a completed task. The list
 * overloads rely on MapperUtilities, passing this mapper so that each element uses the matching
 * item mapping.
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
    /// The business-to-business and business-to-web overloads have the same source type, so a
    /// caller that omits destination gets an ambiguous call and must pass a typed destination
    /// instead.
    /// </summary>
    public class PrdSerailDetailMapper : IItemAsyncMapper<PrdSerialDetailBusiness, WebPrdSerialDetail>, IItemAsyncMapper<PrdSerialDetailBusiness, PrdSerialDetailBusiness>,
         IItemAsyncMapper<WebPrdSerialDetail, PrdSerialDetailBusiness>
    {
        /// <summary>
        /// Shared instance of a class with no instance fields. The private setter limits
        /// reassignment to this class.
        /// </summary>
        public static PrdSerailDetailMapper Instance { get; private set; } = new PrdSerailDetailMapper();

        /// <summary>
        /// Web-to-business mapping. It reuses the caller's destination if one is given and
        /// otherwise creates one for the context.
        /// </summary>
        public Task<PrdSerialDetailBusiness> MapAsync(string contextGuid, WebPrdSerialDetail source, PrdSerialDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // For a null source the result is null, even if a destination was supplied.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new PrdSerialDetailBusiness(contextGuid);


                // Identity and parent and detail links are carried over unchanged, so the result
                // refers to the same entity as the source.
                destination.Guid = source.Guid;
                destination.MasterGuid = source.MasterGuid;
                destination.Modified = source.Modified;

                destination.DetailGuid = source.DetailGuid;
                destination.AsType = source.AsType;
                destination.IsVorod = source.IsVorod;
                destination.Ordinal = source.Ordinal;

                // ContextGuid always ends up equal to the argument, replacing any earlier value on
                // a reused destination.
                destination.ContextGuid = contextGuid;

            }
            catch (Exception ex)
            {
                // Logged with an empty message, then rethrown with a bare throw. Because this is
                // not an async method, the caller receives the exception directly.
                Log.Error(ex, "");
                throw;
            }
            // The normal path returns after the try block. Only the null case returns inside it.
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Business-to-business copy. The source's own ContextGuid is not copied, and the
        /// parameter's value is used instead.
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
                    destination = new PrdSerialDetailBusiness(contextGuid);

                destination.Guid = source.Guid;
                destination.MasterGuid = source.MasterGuid;
                destination.Modified = source.Modified;

                destination.DetailGuid = source.DetailGuid;
                destination.AsType = source.AsType;
                destination.IsVorod = source.IsVorod;
                destination.Ordinal = source.Ordinal;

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
        /// Business-to-web mapping. The seven fields are copied, and no context is written on the
        /// web type.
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
                    destination = new WebPrdSerialDetail();


                destination.Guid = source.Guid;
                destination.MasterGuid = source.MasterGuid;
                destination.Modified = source.Modified;

                destination.DetailGuid = source.DetailGuid;
                destination.AsType = source.AsType;
                destination.IsVorod = source.IsVorod;
                destination.Ordinal = source.Ordinal;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }


        /// <summary>
        /// The list version of the web-to-business mapping.
        /// </summary>
        public Task<List<PrdSerialDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<WebPrdSerialDetail> source, List<PrdSerialDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// The list version of the business-to-business copy.
        /// </summary>
        public Task<List<PrdSerialDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdSerialDetailBusiness> source, List<PrdSerialDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {

            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// The list version of the business-to-web mapping.
        /// </summary>
        public Task<List<WebPrdSerialDetail>> MapListAsync(string contextGuid, IEnumerable<PrdSerialDetailBusiness> source, List<WebPrdSerialDetail> destination = null, string tranName = "", CancellationToken token = default)
        {

            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }




    }
}
