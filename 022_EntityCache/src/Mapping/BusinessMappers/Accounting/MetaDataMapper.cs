/*
 * Converts metadata records between MetaDataBusiness and WebMetaData, and copies one
 * MetaDataBusiness onto another. The same five fields (DataType, EntityGuid, EntityType, Key,
 * Value) are carried in every direction. ContextGuid is then set only on business targets, from
 * the contextGuid argument. Each single-item mapping runs synchronously and wraps its result with
 * Task.FromResult. The list overloads give sequences to MapperUtilities with this mapper as the
 * item mapper.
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
    /// Implements IItemAsyncMapper for three source and destination pairs. Because two pairs share
    /// MetaDataBusiness as the source, calls that omit destination cannot tell them apart, so a
    /// typed destination argument is needed.
    /// </summary>
    public class MetaDataMapper : IItemAsyncMapper<MetaDataBusiness, WebMetaData>, IItemAsyncMapper<MetaDataBusiness, MetaDataBusiness>,
         IItemAsyncMapper<WebMetaData, MetaDataBusiness>
    {
        /// <summary>
        /// Shared instance with no instance state, so concurrent callers can use it. Only this
        /// class can reassign it.
        /// </summary>
        public static MetaDataMapper Instance { get; private set; } = new MetaDataMapper();


        /// <summary>
        /// Copies one business record onto another, or onto a new one built with the context when
        /// destination is null.
        /// </summary>
        public Task<MetaDataBusiness> MapAsync(string contextGuid, MetaDataBusiness source, MetaDataBusiness destination = null, string tranName = "", CancellationToken token = default)
        {

            try
            {
                // A null source short-circuits with a null result and ignores any supplied
                // destination.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // When the caller passes an existing object, it is changed in place, and the task
                // result is that same reference.
                if (destination == null)
                    destination = new MetaDataBusiness(contextGuid);

                destination.DataType = source.DataType;
                destination.EntityGuid = source.EntityGuid;
                destination.EntityType = source.EntityType;
                destination.Key = source.Key;
                destination.Value = source.Value;

                // The parameter overwrites whatever context the destination had. It is not taken
                // from the source.
                destination.ContextGuid = contextGuid;

            }
            catch (Exception ex)
            {
                // Serilog logs the exception with an empty template, then a bare throw rethrows it
                // unchanged. Since the method is not async, the caller sees the throw immediately.
                Log.Error(ex, "");
                throw;
            }
            // The normal path leaves the try block and returns here. Only the null-source path
            // returns from inside the try.
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Business-to-web copy. Only the five data fields move, and no context is written.
        /// </summary>
        public Task<WebMetaData> MapAsync(string contextGuid, MetaDataBusiness source, WebMetaData destination = null, string tranName = "", CancellationToken token = default)
        {

            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new WebMetaData();


                destination.DataType = source.DataType;
                destination.EntityGuid = source.EntityGuid;
                destination.EntityType = source.EntityType;
                destination.Key = source.Key;
                destination.Value = source.Value;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Web-to-business copy. A supplied destination keeps its object identity but gets all five
        /// fields and the context replaced.
        /// </summary>
        public Task<MetaDataBusiness> MapAsync(string contextGuid, WebMetaData source, MetaDataBusiness destination = null, string tranName = "", CancellationToken token = default)
        {

            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new MetaDataBusiness(contextGuid);


                destination.DataType = source.DataType;
                destination.EntityGuid = source.EntityGuid;
                destination.EntityType = source.EntityType;
                destination.Key = source.Key;
                destination.Value = source.Value;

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
        /// The list form of the business-to-business copy. The helper receives this mapper and the
        /// optional destination list.
        /// </summary>
        public Task<List<MetaDataBusiness>> MapListAsync(string contextGuid, IEnumerable<MetaDataBusiness> source, List<MetaDataBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// The list form of the business-to-web mapping.
        /// </summary>
        public Task<List<WebMetaData>> MapListAsync(string contextGuid, IEnumerable<MetaDataBusiness> source, List<WebMetaData> destination = null, string tranName = "", CancellationToken token = default)
        {

            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// The list form of the web-to-business mapping. Every resulting item carries contextGuid.
        /// </summary>
        public Task<List<MetaDataBusiness>> MapListAsync(string contextGuid, IEnumerable<WebMetaData> source, List<MetaDataBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {

            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }




    }
}
