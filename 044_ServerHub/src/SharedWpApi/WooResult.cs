using System;
using System.Net;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace SharedWpApi
{
    /// <summary>
    /// What one call to the shop gave: its value, or the error the shop (or the network) answered, read as the shop's
    /// error body where the reply carried one.
    /// </summary>
    public class WooResult<T>
    {
        public WooResult(WooInstance wooInstance, T value = default, Exception exception = null)
        {
            WooInstance = wooInstance;
            this.value = value;
            if (exception != null)
                this.exception = ReadError(exception);
        }

        public WooInstance WooInstance { get; }
        public T value { get; set; }
        public WooException exception { get; set; }
        public bool HasError => exception != null;
        public string ErrorMessage => exception?.message ?? "";

        public ReturnedSaveFuncInfo GetValidationResults()
        {
            var ret = new ReturnedSaveFuncInfo();
            if (HasError)
                ret.AddError(ErrorMessage);
            return ret;
        }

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
