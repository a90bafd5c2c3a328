/*
 * Copies an error-log summary from the business CLSErrorLogSum into a WebErrorLogSum field by
 * field, either singly or for a whole sequence. When no destination is given, the single-item
 * mapping creates a new CLSErrorLogSum to fill. Any failure is logged instead of thrown.
 */
using Newtonsoft.Json;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BridaDor.Mapping
{
    public class ErrorLogSunMapper : IItemAsyncMapper<BridaDor.bussiness.CLSErrorLogSum, WebErrorLogSum>
    {
        public static ErrorLogSunMapper Instance { get; private set; } = new ErrorLogSunMapper();
        public async Task<WebErrorLogSum> MapAsync(string contextGuid, bussiness.CLSErrorLogSum source, WebErrorLogSum destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            using var instance = new JaegerMonitor();
            try
            {
                // A null source yields null even if a destination was passed in, because clearing
                // destination only changes the local parameter.
                if (source == null)
                {
                    destination = null;
                    return null;
                }
                // A caller-supplied destination is filled in place and returned; only a missing
                // one is replaced by a new object.
                if (destination == null)
                    destination = new bussiness.CLSErrorLogSum();

                // Only the fields listed here are copied, so any other field keeps whatever value
                // the destination already had.
                destination.Guid = source.Guid;
                destination.ClassName = source.ClassName;
                destination.Count = source.Count;
                destination.DepId = source.DepId;
                destination.Description = source.Description;
                destination.Errors = source.Errors;
                destination.ExceptionMessage = source.ExceptionMessage;
                destination.ExceptionType = source.ExceptionType;
                destination.FirstLogTime = source.FirstLogTime;
                destination.FuncName = source.FuncName;
                destination.HashAll = source.HashAll;
                destination.Priority = source.Priority;
                destination.Source = source.Source;
                destination.StateChanges = source.StateChanges;
                destination.Version = source.Version;
            }
            catch (Exception ex)
            {
                // Logged and not rethrown, so the caller gets the destination holding only the
                // fields copied before the failure.
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return destination;
        }


        /// <summary>
        /// Maps the sequence by handing this instance, the context and the transaction name to
        /// MapperUtilities.MapListAsync.
        /// </summary>
        public Task<List<WebErrorLogSum>> MapListAsync(string contextGuid, IEnumerable<bussiness.CLSErrorLogSum> source, List<WebErrorLogSum> destination = null, string tranName = "", System.Threading.CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
    }
}
