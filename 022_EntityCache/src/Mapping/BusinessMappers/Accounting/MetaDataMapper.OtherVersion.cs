/*
 * Copies metadata entries between the business form and the web form, and from one business object
 * onto another, by assigning DataType, EntityGuid, EntityType, Key and Value field by field. Each
 * item overload does its work before returning, so the task it hands back is already complete.
 * Business targets are stamped with the context guid passed in, while web targets get no context.
 * The list overloads give whole sequences, together with this mapper, to the shared
 * MapperUtilities helper.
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
    /// Three mapping directions share the name MapAsync and differ only by parameter types. A call
    /// with a MetaDataBusiness source that leaves destination out matches two overloads, so callers
    /// must pass a typed destination to pick one.
    /// </summary>
    public class MetaDataMapper 
        : IItemAsyncMapper<MetaDataBusiness, WebMetaData>
        , IItemAsyncMapper<MetaDataBusiness, MetaDataBusiness>
        , IItemAsyncMapper<WebMetaData, MetaDataBusiness>
    {
        /// <summary>
        /// One shared instance, created when the type is first used. The class has no instance
        /// fields, so every caller can reuse it, and the private setter keeps replacement inside
        /// this class.
        /// </summary>
        public static MetaDataMapper Instance { get; private set; } = new MetaDataMapper();

        /// <summary>
        /// Business-to-business copy. It fills the destination the caller gives, or a new one, and
        /// returns that same reference.
        /// </summary>
        public Task<MetaDataBusiness> MapAsync(string contextGuid, MetaDataBusiness source, MetaDataBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a completed task whose result is null. A destination
                // supplied by the caller is then neither changed nor returned.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    // A new business object gets the context through its constructor. ContextGuid
                    // is still assigned below, so a reused destination also ends up in the
                    // caller's context.
                    destination = new MetaDataBusiness(contextGuid);
                }

                destination.DataType = source.DataType;
                destination.EntityGuid = source.EntityGuid;
                destination.EntityType = source.EntityType;
                destination.Key = source.Key;
                destination.Value = source.Value;
                // The context comes from the parameter and not from source.ContextGuid, so a copy
                // made for another context is bound to that context.
                destination.ContextGuid = contextGuid;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // This logs through Serilog's static Log with an empty message, then rethrows with
                // a bare throw, which keeps the stack trace. Because the method is not async, the
                // exception reaches the caller directly and not through a faulted task.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Business-to-web copy. The same five fields are assigned, and no context is set on the
        /// web object.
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
                {
                    // WebMetaData is built with its parameterless constructor, while the business
                    // type needs the context.
                    destination = new WebMetaData();
                }

                destination.DataType = source.DataType;
                destination.EntityGuid = source.EntityGuid;
                destination.EntityType = source.EntityType;
                destination.Key = source.Key;
                destination.Value = source.Value;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Web-to-business copy, the reverse of the overload above. ContextGuid always ends up
        /// equal to contextGuid, whether the destination was created here or supplied.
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
                {
                    destination = new MetaDataBusiness(contextGuid);
                }

                destination.DataType = source.DataType;
                destination.EntityGuid = source.EntityGuid;
                destination.EntityType = source.EntityType;
                destination.Key = source.Key;
                destination.Value = source.Value;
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
        /// Maps a sequence of business items to business copies. The element types of source and
        /// destination decide which item direction of this mapper is used for each element.
        /// </summary>
        public Task<List<MetaDataBusiness>> MapListAsync(string contextGuid, IEnumerable<MetaDataBusiness> source, List<MetaDataBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        /// <summary>
        /// Maps a business sequence to web items through the business-to-web overload.
        /// </summary>
        public Task<List<WebMetaData>> MapListAsync(string contextGuid, IEnumerable<MetaDataBusiness> source, List<WebMetaData> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        /// <summary>
        /// Maps a web sequence back to business items, each stamped with contextGuid.
        /// </summary>
        public Task<List<MetaDataBusiness>> MapListAsync(string contextGuid, IEnumerable<WebMetaData> source, List<MetaDataBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

    }
}
