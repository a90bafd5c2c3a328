/*
 * Converts last-price records between LastPriceBusiness and WebLastPrice in both directions and
 * copies one LastPriceBusiness onto another. Every MapAsync copies the same nine fields with no
 * casts, from Date and Price through Guid and Status, into a passed-in or new destination and
 * returns an already-completed task. Business destinations are also stamped with contextGuid.
 * MapListAsync overloads pass the sequence and this mapper to MapperUtilities.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers
{
    public class LastPriceMapper :
        IItemAsyncMapper<LastPriceBusiness, WebLastPrice>,
        IItemAsyncMapper<LastPriceBusiness, LastPriceBusiness>, IItemAsyncMapper<WebLastPrice, LastPriceBusiness>
    {
        /// <summary>
        /// Shared mapper; it has no state besides this property, so each call works only on its
        /// arguments.
        /// </summary>
        public static LastPriceMapper Instance { get; private set; } = new LastPriceMapper();

        /// <summary>
        /// A null source returns null without touching a passed-in destination; a non-null
        /// destination is overwritten in place and returned.
        /// </summary>
        public Task<WebLastPrice> MapAsync(string contextGuid, LastPriceBusiness source, WebLastPrice destination = null,
            string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new WebLastPrice();

                destination.Date = source.Date;
                destination.Price = source.Price;
                destination.TafsilGuid = source.TafsilGuid;
                destination.PrdGuid = source.PrdGuid;
                destination.Invalidated = source.Invalidated;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.Guid = source.Guid;
                destination.Status = source.Status;
            }
            catch (Exception e)
            {
                // Logs with an empty message and rethrows the same exception. Since the method is
                // not async, the exception reaches the caller at call time.
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);


        }

        /// <summary>
        /// This has the same source type as the LastPriceBusiness list overload, so a call without
        /// a destination is ambiguous in C#. A typed destination such as
        /// (List&lt;WebLastPrice&gt;)null selects this direction.
        /// </summary>
        public Task<List<WebLastPrice>> MapListAsync(string contextGuid, IEnumerable<LastPriceBusiness> source,
            List<WebLastPrice> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Copy between business objects; the target takes contextGuid rather than any context of
        /// the source.
        /// </summary>
        public Task<LastPriceBusiness> MapAsync(string contextGuid, LastPriceBusiness source, LastPriceBusiness destination = null,
            string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new LastPriceBusiness(contextGuid);

                destination.Date = source.Date;
                destination.Price = source.Price;
                destination.TafsilGuid = source.TafsilGuid;
                destination.PrdGuid = source.PrdGuid;
                destination.Invalidated = source.Invalidated;
                // Needed even after the constructor set it, because a reused destination may hold
                // another context.
                destination.ContextGuid = contextGuid;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.Guid = source.Guid;
                destination.Status = source.Status;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);


        }

        public Task<List<LastPriceBusiness>> MapListAsync(string contextGuid, IEnumerable<LastPriceBusiness> source,
            List<LastPriceBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Web to business with the same nine fields and context stamp as the copy overload.
        /// </summary>
        public Task<LastPriceBusiness> MapAsync(string contextGuid, WebLastPrice source, LastPriceBusiness destination = null,
            string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new LastPriceBusiness(contextGuid);

                destination.Date = source.Date;
                destination.Price = source.Price;
                destination.TafsilGuid = source.TafsilGuid;
                destination.PrdGuid = source.PrdGuid;
                destination.Invalidated = source.Invalidated;
                destination.ContextGuid = contextGuid;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.Guid = source.Guid;
                destination.Status = source.Status;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }


            // Reached only after every field was written. A failure partway has already been
            // rethrown, leaving a passed-in destination partly updated.
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Maps web items to business items under one contextGuid through MapperUtilities.
        /// </summary>
        public Task<List<LastPriceBusiness>> MapListAsync(string contextGuid, IEnumerable<WebLastPrice> source,
            List<LastPriceBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
