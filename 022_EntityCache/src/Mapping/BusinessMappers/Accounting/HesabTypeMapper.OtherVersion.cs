/*
 * Copies Guid, Name and Code between HesabTypeBusiness and WebHesabType, and from one
 * HesabTypeBusiness into another. Each MapAsync finishes synchronously and returns its
 * destination, either the one passed in or a new one, inside a completed Task. Business
 * destinations are built with the contextGuid constructor and then have ContextGuid assigned
 * again, so reused and new objects end up in the same context. Each MapListAsync passes this
 * instance to MapperUtilities.MapListAsync, and the element types choose the direction.
 */
using PacketParser.Entities;
using PacketParser.Mapping;
using EntityCache.Business.Accounting;
using PacketParser.Utilities.Pooling;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    /// <summary>
    /// Two interfaces share the source type HesabTypeBusiness, so MapAsync with such a source and
    /// no destination argument is ambiguous; pass a destination of the wanted type.
    /// </summary>
    public class HesabTypeMapper :
        IItemAsyncMapper<HesabTypeBusiness, HesabTypeBusiness>
        , IItemAsyncMapper<HesabTypeBusiness, WebHesabType>
        , IItemAsyncMapper<WebHesabType, HesabTypeBusiness>
    {
        /// <summary>
        /// Shared instance created at type initialization; the mapper holds no state, and the
        /// private setter keeps outside code from replacing it.
        /// </summary>
        public static HesabTypeMapper Instance { get; private set; } = new HesabTypeMapper();

        #region HesabTypeBusiness

        public Task<HesabTypeBusiness> MapAsync(string contextGuid, HesabTypeBusiness source, HesabTypeBusiness destination = default(HesabTypeBusiness)
            , string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                // A null source yields a completed task with null, whatever destination was given.
                if (source == null)
                    return Task.FromResult(destination = null);

                if (destination == null)
                    destination = new HesabTypeBusiness(contextGuid);

                // Repeats what the constructor did for new objects, but is what rebinds a
                // caller-supplied destination to contextGuid.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Name = source.Name;
                destination.Code = source.Code;
            }
            catch (Exception ex)
            {
                // Logs the exception with Serilog and rethrows it unchanged; the method is not
                // async, so the exception reaches the caller synchronously.
                Serilog.Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }
        public Task<List<HesabTypeBusiness>> MapListAsync(string contextGuid, IEnumerable<HesabTypeBusiness> source, List<HesabTypeBusiness> destination = default(List<HesabTypeBusiness>)
            , string tranName = "", CancellationToken token = default(CancellationToken))
        {
            // Business list to business list; destination and tranName go by name, and the element
            // types pick the business-to-business interface of this instance.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination: destination, tranName: tranName);
        }
        #endregion

        #region WebHesabType

        /// <summary>
        /// Business to web copies only Guid, Name and Code; nothing about the context is written to
        /// the web object.
        /// </summary>
        public Task<WebHesabType> MapAsync(string contextGuid, HesabTypeBusiness source, WebHesabType destination = default(WebHesabType)
            , string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                    return Task.FromResult(destination = null);

                if (destination == null)
                    destination = new WebHesabType();

                destination.Guid = source.Guid;
                destination.Name = source.Name;
                destination.Code = source.Code;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }
        public Task<List<WebHesabType>> MapListAsync(string contextGuid, IEnumerable<HesabTypeBusiness> source, List<WebHesabType> destination = default(List<WebHesabType>)
            , string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination: destination, tranName: tranName);
        }

        /// <summary>
        /// Web to business copies the same three members, with ContextGuid coming from the argument
        /// since the web object supplies none here.
        /// </summary>
        public Task<HesabTypeBusiness> MapAsync(string contextGuid, WebHesabType source, HesabTypeBusiness destination = default(HesabTypeBusiness)
            , string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                    return Task.FromResult(destination = null);

                if (destination == null)
                    destination = new HesabTypeBusiness(contextGuid);
                
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Name = source.Name;
                destination.Code = source.Code;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }
        public Task<List<HesabTypeBusiness>> MapListAsync(string contextGuid, IEnumerable<WebHesabType> source, List<HesabTypeBusiness> destination = default(List<HesabTypeBusiness>)
            , string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination: destination, tranName: tranName);
        }

        #endregion
    }
}
