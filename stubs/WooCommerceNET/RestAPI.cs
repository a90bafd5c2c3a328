// Stand-in for WooCommerceNET (the web shop's REST client, not served): only the members the main server's shop
// sync (044 SharedWpApi) calls, written from those callers. RestAPI sends each request to the shop's address
// (the user's shop settings; here a setting pointed at this machine) with the shop's key and secret; where no shop
// answers, the request fails with a WebException (ConnectFailure), as an unreachable shop does, and the caller's
// own error path runs. A reply is read as JSON; a reply that is not a success is a WebException (ProtocolError)
// carrying the shop's body.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace WooCommerceNET
{
    public class RestAPI
    {
        private static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private readonly string _key;
        private readonly string _secret;

        public RestAPI(string url, string key, string secret, bool authorizedHeader = true,
            Func<string, string> jsonSerializeFilter = null, Func<string, string> jsonDeserializeFilter = null,
            Action<HttpWebRequest> requestFilter = null)
        {
            wc_url = url.EndsWith("/") ? url : url + "/";
            _key = key;
            _secret = secret;
        }

        public string wc_url { get; }
        public bool Debug { get; set; }
        public string DateTimeFormat { get; set; } = "yyyy-MM-ddTHH:mm:ss";
        public Func<string, string> JWTDeserializeFilter { get; set; }

        public virtual T DeserializeJSon<T>(string jsonString) => JsonConvert.DeserializeObject<T>(jsonString);

        public virtual string SerializeJSon<T>(T t) => JsonConvert.SerializeObject(t, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

        /// <summary>Sends one request to the shop's endpoint and reads its reply as T.</summary>
        public async Task<T> SendAsync<T>(string endpoint, HttpMethod method, object body = null, Dictionary<string, string> parms = null, CancellationToken token = default)
        {
            var query = new Dictionary<string, string>(parms ?? new Dictionary<string, string>()) { ["consumer_key"] = _key ?? "", ["consumer_secret"] = _secret ?? "" };
            var url = wc_url + endpoint + "?" + string.Join("&", query.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? "")));
            using var request = new HttpRequestMessage(method, url);
            if (body != null)
                request.Content = new StringContent(SerializeJSon(body), Encoding.UTF8, "application/json");
            HttpResponseMessage response;
            try
            {
                response = await Http.SendAsync(request, token);
            }
            catch (HttpRequestException e)
            {
                throw new WebException("Unable to connect to the remote server", e, WebExceptionStatus.ConnectFailure, null);
            }
            var text = await response.Content.ReadAsStringAsync(token);
            if (!response.IsSuccessStatusCode)
                throw new WebException(text, WebExceptionStatus.ProtocolError);
            return DeserializeJSon<T>(text);
        }
    }
}
