/*
 * Copies one AndroidPrintStyle onto another, either a supplied instance or a new one. A null
 * source returns null, and any exception is logged and rethrown. The list overload passes whole
 * sequences to the shared extension with this mapper.
 */
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;

namespace EntityCache.Mapping.BusinessMappers
{
    public class AndroidPrintStyleMapper :
        IItemAsyncMapper<AndroidPrintStyle, AndroidPrintStyle>

    {
        /// <summary>
        /// Shared instance; the class has no fields, so any caller can reuse it.
        /// </summary>
        public static AndroidPrintStyleMapper Instance { get; private set; } = new AndroidPrintStyleMapper();


        /// <summary>
        /// Synchronous work wrapped in a completed task. contextGuid, tranName and token are not
        /// read, and a supplied destination is changed in place and returned.
        /// </summary>
        public Task<AndroidPrintStyle> MapAsync(string contextGuid, AndroidPrintStyle source,
            AndroidPrintStyle destination = null, string tranName = "", CancellationToken token = default)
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
                    destination = new AndroidPrintStyle();
                }

                // All eight print settings are copied as-is, including the raw Html and the
                // connection fields.
                destination.Name = source.Name;
                destination.Delay = source.Delay;
                destination.PrintType = source.PrintType;
                destination.PrintFormat = source.PrintFormat;
                destination.ConnectoinType = source.ConnectoinType;
                destination.ConnectionValue = source.ConnectionValue;
                destination.Html = source.Html;
                destination.UserId = source.UserId;

            }
            catch (Exception e)
            {

                Serilog.Log.Error(e, "");
                throw;
            }

            return Task.FromResult(destination);

        }

        /// <summary>
        /// Only contextGuid, destination and tranName are passed on to the extension, along with
        /// this mapper.
        /// </summary>
        public Task<List<AndroidPrintStyle>> MapListAsync(string contextGuid, IEnumerable<AndroidPrintStyle> source,
            List<AndroidPrintStyle> destination = null, string tranName = "", CancellationToken token = default) => source.MapListAsync(contextGuid, this, destination, tranName);
    }
}
