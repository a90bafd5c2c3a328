/*
 * Converts entries that carry a DecimalGuid link, a DateM value and a Price, together with the
 * usual Guid and Modified, between WebDecimalUpdates and DecimalUpdatesBusiness, and copies
 * business entries into business entries. Single-item overloads fill a supplied or new destination
 * with these five fields and return a completed task, with a null source giving a null result.
 * Only the business side receives the contextGuid. The list overloads pass collections to the
 * MapListAsync extension, which uses this mapper for each element.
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
    /// Both the web-to-business and the business-to-business overloads produce a
    /// DecimalUpdatesBusiness. A call with a DecimalUpdatesBusiness source and no destination is
    /// ambiguous, so supply a typed destination or go through the interface.
    /// </summary>
    public class DecimalUpdatedMapper : IItemAsyncMapper<DecimalUpdatesBusiness, WebDecimalUpdates>,
        IItemAsyncMapper<DecimalUpdatesBusiness, DecimalUpdatesBusiness>,
        IItemAsyncMapper<WebDecimalUpdates, DecimalUpdatesBusiness>
    {
        /// <summary>
        /// Single shared instance created with the type. No fields exist, so sharing it carries no
        /// state between calls.
        /// </summary>
        public static DecimalUpdatedMapper Instance { get; private set; } = new();

        /// <summary>
        /// WebDecimalUpdates to DecimalUpdatesBusiness. The destination is reused when given,
        /// otherwise created with contextGuid.
        /// </summary>
        public Task<DecimalUpdatesBusiness> MapAsync(string contextGuid, WebDecimalUpdates source,
            DecimalUpdatesBusiness destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // Creates the destination only when null, so a caller can refresh an existing
                // cached entry in place.
                destination ??= new DecimalUpdatesBusiness(contextGuid);
                destination.DecimalGuid = source.DecimalGuid;
                destination.DateM = source.DateM;
                destination.Price = source.Price;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                // Written last and written even for a reused destination, so the result always
                // carries the contextGuid of this call.
                destination.ContextGuid = contextGuid;
            }
            catch (Exception exp)
            {
                // The error is logged with an empty message and rethrown unchanged. Since the
                // method is not async, the caller sees the exception synchronously.
                Log.Error(exp, "");
                throw;
            }

            // Success path returns here, outside the try. The null-source path has already
            // returned inside it.
            return Task.FromResult(destination);
        }

        public Task<DecimalUpdatesBusiness> MapAsync(string contextGuid, DecimalUpdatesBusiness source,
            DecimalUpdatesBusiness destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                destination ??= new DecimalUpdatesBusiness(contextGuid);
                destination.DecimalGuid = source.DecimalGuid;
                destination.DateM = source.DateM;
                destination.Price = source.Price;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ContextGuid = contextGuid;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Business to web: the same five fields, but no context, since nothing below writes one to
        /// WebDecimalUpdates.
        /// </summary>
        public Task<WebDecimalUpdates> MapAsync(string contextGuid, DecimalUpdatesBusiness source,
            WebDecimalUpdates destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A new WebDecimalUpdates only when none was supplied; otherwise the given object
                // is overwritten and returned.
                destination ??= new WebDecimalUpdates();
                destination.DecimalGuid = source.DecimalGuid;
                destination.DateM = source.DateM;
                destination.Price = source.Price;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// The list overloads hand the collection and this mapper to the MapListAsync extension.
        /// The element types decide which item overload runs per element.
        /// </summary>
        public Task<List<DecimalUpdatesBusiness>> MapListAsync(string contextGuid,
            IEnumerable<WebDecimalUpdates> source,
            List<DecimalUpdatesBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        public Task<List<DecimalUpdatesBusiness>> MapListAsync(string contextGuid,
            IEnumerable<DecimalUpdatesBusiness> source,
            List<DecimalUpdatesBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        public Task<List<WebDecimalUpdates>> MapListAsync(string contextGuid,
            IEnumerable<DecimalUpdatesBusiness> source,
            List<WebDecimalUpdates> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }
    }
}
