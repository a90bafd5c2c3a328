/*
 * Produces HttpClient instances whose requests pass through a handler that resends on non-success
 * status codes. The retry count and the base delay are fixed when the factory is built.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace WebSmsStandard
{
    internal class RetryClientFactory
    {
        private int _maxRetries;
        private int _delay;

        public RetryClientFactory(int maxRetries = 5, int delay = 2000)
        {
            _maxRetries = maxRetries;
            _delay = delay;
        }

        public HttpClient GetClient()
        {
            return new HttpClient(new RetryHandler(new HttpClientHandler(), _maxRetries, _delay));
        }
        public class RetryHandler : DelegatingHandler
        {
            private readonly int _maxRetries = 3;
            private readonly int _delay = 2000;

            public RetryHandler(HttpMessageHandler innerHandler, int maxRetries, int delay)
                : base(innerHandler)
            {
                _maxRetries = maxRetries;
                _delay = delay;
            }

            /// <summary>
            /// With the defaults of 5 and 2000, a request is sent up to 5 times. Each non-success
            /// reply is followed by a wait of 0.5 to 1.5 times the delay, which is 1000 to 3000 ms.
            /// The last reply is returned even if it failed, and a count of 0 returns null.
            /// </summary>
            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, System.Threading.CancellationToken cancellationToken)
            {
                HttpResponseMessage response = null;
                for (int i = 0; i < _maxRetries; i++)
                {
                    response = await base.SendAsync(request, cancellationToken);
                    if (response.IsSuccessStatusCode)
                    {
                        return response;
                    }

                    // Wait before retrying
                    await Task.Delay((int)((new Random().NextDouble() + 0.5) * _delay));
                }
                return response;
            }
        }
    }
}
