/*
 * Copies contact and place details of one SarNakhLocationBusiness onto another that the caller
 * must supply. This mapper never creates a destination: a missing one is rejected before anything
 * else is checked. The copy runs synchronously and is returned in a completed task, so exceptions
 * reach the caller at the call site. Lists are passed to MapperUtilities with this mapper as the
 * per-item mapper.
 */
using EntityCache.Business.Global.Tasks;
using Newtonsoft.Json;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.Global.Tasks
{
    public class SarNakhLocationMapper : IItemAsyncMapper<SarNakhLocationBusiness, SarNakhLocationBusiness>
    {
        #region Singletone
        /// <summary>
        /// Shared instance with a private setter; the public constructor still permits more
        /// instances.
        /// </summary>
        public static SarNakhLocationMapper Instance { get; private set; } = new SarNakhLocationMapper();
        public SarNakhLocationMapper()
        {
        }
        #endregion

        public Task<SarNakhLocationBusiness> MapAsync(string contextGuid, SarNakhLocationBusiness source, SarNakhLocationBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            // This check comes before the source check, so a call with both arguments null throws
            // instead of returning null. It sits outside the try, so this exception is not logged.
            if (destination == null)
            {
                throw new ArgumentNullException("Please Pass New Destination");
            }

            try
            {
                // With a destination but no source, the result is a null task value; the supplied
                // destination is left as it was.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // Eight properties are written, context first; the destination's other properties
                // keep their values.
                destination.ContextGuid = contextGuid;
                destination.SarNakhGuid = source.SarNakhGuid;
                destination.Email = source.Email;
                destination.WebSite = source.WebSite;
                destination.Address = source.Address;
                destination.State = source.State;
                destination.City = source.City;
                destination.Ordinal = source.Ordinal;
            }
            catch (Exception ex)
            {
                // Logged with an empty message and rethrown unchanged.
                Log.Error(ex, string.Empty);
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<SarNakhLocationBusiness>> MapListAsync(string contextGuid, IEnumerable<SarNakhLocationBusiness> source, List<SarNakhLocationBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            // Forwards the sequence, context, destination list and transaction name, with this
            // mapper for the items.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
