/*
 * Copies the eight printer settings of one AndroidPrintStyle onto another, creating the target
 * when none is given. A null source returns null, and failures are logged and rethrown. List
 * mapping goes through MapperUtilities with this mapper as the item mapper.
 */
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers
{
    public class AndroidPrintStyleMapper :
       IItemAsyncMapper<AndroidPrintStyle, AndroidPrintStyle>
    {
        /// <summary>
        /// Shared instance; the class declares no fields, so concurrent callers share no state
        /// through it.
        /// </summary>
        public static AndroidPrintStyleMapper Instance { get; private set; } = new AndroidPrintStyleMapper();

        /// <summary>
        /// contextGuid, tranName and token are not read; the returned task holds either the same
        /// destination object that was passed or a new one.
        /// </summary>
        public Task<AndroidPrintStyle> MapAsync(
            string contextGuid,
            AndroidPrintStyle source,
            AndroidPrintStyle destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                // A null source returns null and leaves any passed destination alone.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new AndroidPrintStyle();
                destination.Name = source.Name;
                destination.Delay = source.Delay;
                destination.PrintType = source.PrintType;
                destination.PrintFormat = source.PrintFormat;
                destination.ConnectoinType = source.ConnectoinType;
                destination.ConnectionValue = source.ConnectionValue;
                destination.Html = source.Html;
                destination.UserId = source.UserId;
                // The result is returned inside the try, so a failure in any setter above is
                // logged before it propagates.
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Logged, then rethrown with throw; so the original stack trace survives.
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<List<AndroidPrintStyle>> MapListAsync(
            string contextGuid,
            IEnumerable<AndroidPrintStyle> source,
            List<AndroidPrintStyle> destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            // Hands the sequence, context, destination list and tranName to MapperUtilities with
            // explicit type arguments.
            return MapperUtilities.MapListAsync<AndroidPrintStyle, AndroidPrintStyle>(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
