using System;
using System.Net.Http;

namespace PacketParser.HttpClients
{
    /// <summary>
    /// Shared access to HttpClient through a factory that callers can replace.
    /// </summary>
    public static class CacheableHttpClient
    {
        public static Func<HttpClient> Factory { get; set; }

        /// <summary>
        /// A new factory call on every read, or null if no factory is set.
        /// </summary>
        public static HttpClient Default
        {
            get
            {
                if (Factory != null)
                    return Factory();
                return null;
            }
        }

        /// <summary>
        /// A client for one use, which the caller disposes: the factory's when one is set, else a
        /// new HttpClient.
        /// </summary>
        public static HttpClient CreateClient()
        {
            return Factory?.Invoke() ?? new HttpClient();
        }
    }
}
