using System;
using System.Net;
using System.Threading.Tasks;
using PacketParser;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace SharedWpApi
{
    /// <summary>
    /// What one call to the shop gave: its value, or the error the shop (or the network) answered, read as the shop's
    /// error body where the reply carried one.
    /// </summary>
    public class WooResult<T> : ReturnedSaveFuncInfoWithValue<T>
    {
        public WooResult(WooInstance wooInstance, T value = default, Exception exception = null)
        {
            WooInstance = wooInstance;
            this.value = value;
            if (exception != null)
            {
                this.exception = ReadError(exception);
                AddError(this.exception.message);
            }
        }

        public WooInstance WooInstance { get; }
        public WooException exception { get; set; }

        /// <summary>The messages of the call (its errors, warnings...).</summary>
        public ReturnedSaveFuncInfo GetValidationResults() => this;

        /// <summary>Logs a failed call with the shop's department, the call's name and its arguments.</summary>
        public Task LogExceptionAsync(WooInstance wooInstance, short depId, string caller, params object[] args) =>
            HasError ? ErrorMessage.StartLog($"#Caller:{caller}//#DepId:{depId}//#Host:{wooInstance?.HostName}//#Args:{args.ToStringJson()}") : Task.CompletedTask;

        private static WooException ReadError(Exception exception)
        {
            if (exception is WebException { Status: WebExceptionStatus.ProtocolError })
            {
                try
                {
                    var body = JsonConvert.DeserializeObject<WooException>(exception.Message);
                    if (body?.message != null)
                        return body;
                }
                catch (JsonException)
                {
                }
            }
            return new WooException { code = exception.GetType().Name, message = exception.Message };
        }
    }

    public static class WooExceptionExtensions
    {
        /// <summary>Logs each exception the shop call gathered.</summary>
        public static void LogException(this AggregateException e)
        {
            foreach (var inner in e.InnerExceptions)
                inner.StartLog();
        }
    }
}
