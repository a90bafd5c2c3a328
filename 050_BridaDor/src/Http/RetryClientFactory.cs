/*
 * Builds HttpClient instances whose requests go through RetryHandler, which resends a request
 * while the response status is unsuccessful. Every handler gets the factory's attempt count and
 * base delay. GetDepartmentClient also sends fixed Username and Password headers with every
 * request.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace BridaDor.Http
{
public class RetryClientFactory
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

        public HttpClient GetDepartmentClient()
        {
            HttpClient httpClient = new HttpClient(new RetryHandler(new HttpClientHandler(), _maxRetries, _delay));
            httpClient.DefaultRequestHeaders.Add("Username", "PLACEHOLDER_USERNAME");
            httpClient.DefaultRequestHeaders.Add("Password", "PLACEHOLDER_PASSWORD");
            return httpClient;
        }

        public class RetryHandler : DelegatingHandler
        {
            private readonly int _maxRetries = 3;
            private readonly int _delay = 2000;

            public RetryHandler(HttpMessageHandler innerHandler, int maxRetries, int delay) : base(innerHandler)
            {
                _maxRetries = maxRetries;
                _delay = delay;
            }

            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                HttpResponseMessage response = null;
                // _maxRetries counts total attempts, not retries after the first; with zero the
                // loop never runs and null is returned.
                for (int i = 0; i < _maxRetries; i++)
                {
                    // An exception from the inner handler is not retried and goes straight to the
                    // caller.
                    response = await base.SendAsync(request, cancellationToken);
                    if (response.IsSuccessStatusCode)
                    {
                        return response;
                    }

                    // Waits between 0.5 and 1.5 times _delay, so 1000 to 3000 ms for 2000. The
                    // wait also follows the last failed attempt.
                    await Task.Delay((int)((new Random().NextDouble() + 0.5) * _delay));
                }
                // When every attempt fails, the last unsuccessful response is returned instead of
                // an exception.
                return response;
            }
        }
    }

}
