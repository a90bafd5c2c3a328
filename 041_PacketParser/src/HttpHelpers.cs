using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.HttpClients;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser
{
    /// <summary>
    /// Calls to the web APIs of the suite. The GetFromApi/PostToApi families send the request,
    /// retry it when the server cannot be reached, and return the answer as a WebResponse (HTTP
    /// status, the body read as the asked type, and the body text of a failed answer), with the
    /// failures as errors of the result. Credentials travel as the UserName, Password and Source
    /// headers; dictionaries of parameters go in the query string, dictionaries of headers as
    /// headers. The *StreamAsync methods hand back the raw HttpResponseMessage.
    /// </summary>
    public static class HttpHelpers
    {
        private const int DefaultTimeOut = 15000;

        /// <summary>
        /// The API areas of the main server.
        /// </summary>
        public enum Controllers : short
        {
            Accounting
        }

        /// <summary>
        /// Base address of the main web API, ending with "/". Taken from the PACKETPARSER_API_URL
        /// environment variable when it is set; classes that build their addresses from it read it
        /// once, so set it before they are first used.
        /// </summary>
        public static string ApiUrl { get; set; } = WithSlash(Environment.GetEnvironmentVariable("PACKETPARSER_API_URL")) ?? "http://localhost:5000/";

        /// <summary>
        /// Base address of the CRM web API (tickets), ending with "/"; PACKETPARSER_CRM_API_URL when
        /// set, else the main API.
        /// </summary>
        public static string CrmApiUrl { get; set; } = WithSlash(Environment.GetEnvironmentVariable("PACKETPARSER_CRM_API_URL")) ?? ApiUrl;

        #region GetFromApi

        /// <summary>
        /// GET of a T. retryCount is how many times the request is tried when the server cannot be
        /// reached (at least once); headers are sent as headers, parameters in the query string. With
        /// returnErrorAsNormal an answer that is not a success adds no error and its body is read
        /// like a normal one.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<WebResponse<T>>> GetFromApi<T>(string url, CancellationToken token = default, short retryCount = 3,
            Dictionary<string, string> headers = null, int timeOut = DefaultTimeOut, Dictionary<string, string> parameters = null, bool returnErrorAsNormal = false)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WebResponse<T>>();
            var raw = await SendAsync(ret, HttpMethod.Get, url, null, headers, parameters, timeOut, retryCount, token).ConfigureAwait(false);
            return ToResult(ret, raw, url, returnErrorAsNormal, false, false);
        }

        /// <summary>GET of a T with the given timeout (milliseconds).</summary>
        public static Task<ReturnedSaveFuncInfoWithValue<WebResponse<T>>> GetFromApi<T>(string url, CancellationToken token, long timeout)
        {
            return GetFromApi<T>(url, token, timeOut: (int)timeout);
        }

        /// <summary>
        /// GET of a T with the given timeout (milliseconds); saveLogForHttpStatus200 logs the call
        /// also when it succeeds.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<WebResponse<T>>> GetFromApi<T>(string url, CancellationToken token, long timeOutMiliseconds, bool saveLogForHttpStatus200 = false)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WebResponse<T>>();
            var raw = await SendAsync(ret, HttpMethod.Get, url, null, null, null, (int)timeOutMiliseconds, 3, token).ConfigureAwait(false);
            return ToResult(ret, raw, url, false, false, saveLogForHttpStatus200);
        }

        /// <summary>GET of a T with the given query string parameters.</summary>
        public static Task<ReturnedSaveFuncInfoWithValue<WebResponse<T>>> GetFromApi<T>(string url, CancellationToken token, short retryCount, int timeOut, Dictionary<string, string> param)
        {
            return GetFromApi<T>(url, token, retryCount, null, timeOut, param);
        }

        /// <summary>GET of a T with the given query string parameters.</summary>
        public static Task<ReturnedSaveFuncInfoWithValue<WebResponse<T>>> GetFromApi<T>(string url, CancellationToken token, Dictionary<string, string> queryParams)
        {
            return GetFromApi<T>(url, token, parameters: queryParams);
        }

        /// <summary>GET of a T with the given headers.</summary>
        public static Task<ReturnedSaveFuncInfoWithValue<WebResponse<T>>> GetFromApi<T>(string url, CancellationToken token, Dictionary<string, string> headerss, short retryCount = 3)
        {
            return GetFromApi<T>(url, token, retryCount, headerss);
        }

        /// <summary>
        /// GET of a T; the keys go where the server reads them from: the query string (FromUrl) or
        /// the headers.
        /// </summary>
        public static Task<ReturnedSaveFuncInfoWithValue<WebResponse<T>>> GetFromApi<T>(string url, CancellationToken token, ReadKeyType readKeyType, Dictionary<string, string> keys = null)
        {
            return readKeyType == ReadKeyType.FromUrl
                ? GetFromApi<T>(url, token, parameters: keys)
                : GetFromApi<T>(url, token, headers: keys);
        }

        /// <summary>GET of a T as the given user of the given program.</summary>
        public static Task<ReturnedSaveFuncInfoWithValue<WebResponse<T>>> GetFromApi<T>(string url, string userName, string password, ENSource source, CancellationToken token = default,
            short retryCount = 3, Dictionary<string, string> parameters = null, int timeOut = DefaultTimeOut)
        {
            return GetFromApi<T>(url, token, retryCount, CredentialHeaders(userName, password, source), timeOut, parameters);
        }

        /// <summary>GET of a T as the user of the login.</summary>
        public static Task<ReturnedSaveFuncInfoWithValue<WebResponse<T>>> GetFromApi<T>(string url, LoginInfo loginInfo, CancellationToken token = default)
        {
            return GetFromApi<T>(url, token, headers: CredentialHeaders(loginInfo));
        }

        #endregion GetFromApi

        #region PostToApi

        /// <summary>
        /// POST of the model as JSON, reading the answer as a TResult. With detailValue the body of
        /// a failed answer is added to the errors, and an answer that is itself a result
        /// (ReturnedSaveFuncInfo) has its messages added to the returned one.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<WebResponse<TResult>>> PostToApi<TResult, TModel>(TModel model, string url, Dictionary<string, string> headers = null,
            bool returnErrorAsNormal = false, int timeOut = DefaultTimeOut, short retryCount = 3, bool detailValue = false, bool saveLogForHttpStatus200 = false,
            Dictionary<string, string> parameters = null)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WebResponse<TResult>>();
            var raw = await SendAsync(ret, HttpMethod.Post, url, () => JsonContent(model), headers, parameters, timeOut, retryCount, default).ConfigureAwait(false);
            return ToResult(ret, raw, url, returnErrorAsNormal, detailValue, saveLogForHttpStatus200);
        }

        /// <summary>POST of the model as JSON, as the given user of the given program.</summary>
        public static Task<ReturnedSaveFuncInfoWithValue<WebResponse<TResult>>> PostToApi<TResult, TModel>(TModel model, string url, string userName, string password,
            ENSource source = ENSource.None, Dictionary<string, string> headers = null, bool returnErrorAsNormal = false, int timeOut = DefaultTimeOut, short retryCount = 3)
        {
            return PostToApi<TResult, TModel>(model, url, Merge(CredentialHeaders(userName, password, source), headers), returnErrorAsNormal, timeOut, retryCount);
        }

        /// <summary>POST of the model as JSON when only success or failure matters.</summary>
        public static async Task<ReturnedSaveFuncInfo> PostToApi<TModel>(TModel model, string url, Dictionary<string, string> headers = null, bool returnErrorAsNormal = false,
            int timeOut = DefaultTimeOut, short retryCount = 3)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WebResponse<string>>();
            var raw = await SendAsync(ret, HttpMethod.Post, url, () => JsonContent(model), headers, null, timeOut, retryCount, default).ConfigureAwait(false);
            return ToResult(ret, raw, url, returnErrorAsNormal, true, false);
        }

        /// <summary>
        /// POST of the model as JSON, as the given user of the given program, when only success or
        /// failure matters.
        /// </summary>
        public static Task<ReturnedSaveFuncInfo> PostToApi<TModel>(TModel model, string url, string userName, string password, ENSource source = ENSource.None,
            Dictionary<string, string> headers = null, bool returnErrorAsNormal = false, int timeOut = DefaultTimeOut, short retryCount = 3)
        {
            return PostToApi(model, url, Merge(CredentialHeaders(userName, password, source), headers), returnErrorAsNormal, timeOut, retryCount);
        }

        /// <summary>
        /// POST of the model as JSON as the user of the login, with parameters in the query string;
        /// retrytime is how many times it is tried when the server cannot be reached.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<WebResponse<TResult>>> PostToApiAsync<TResult, TModel>(TModel model, string url, LoginInfo loginInfo = null,
            Dictionary<string, string> parameters = null, int timeout = DefaultTimeOut, int retrytime = 3, CancellationToken token = default, bool detailvalue = false)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WebResponse<TResult>>();
            var raw = await SendAsync(ret, HttpMethod.Post, url, () => JsonContent(model), CredentialHeaders(loginInfo), parameters, timeout, retrytime, token).ConfigureAwait(false);
            return ToResult(ret, raw, url, false, detailvalue, false);
        }

        /// <summary>POST of the model as JSON as the user of the login.</summary>
        public static Task<ReturnedSaveFuncInfoWithValue<WebResponse<TResult>>> PostToApiAsync<TResult, TModel>(TModel model, string url, LoginInfo loginInfo, CancellationToken cancellationToken)
        {
            return PostToApiAsync<TResult, TModel>(model, url, loginInfo, token: cancellationToken);
        }

        /// <summary>POST of a text as it stands (text/plain), reading the answer as a TResult.</summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<WebResponse<TResult>>> PostToApiStringAsync<TResult>(string body, string url, LoginInfo loginInfo = null,
            Dictionary<string, string> parameters = null, int timeout = DefaultTimeOut, int retrytime = 3, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WebResponse<TResult>>();
            var raw = await SendAsync(ret, HttpMethod.Post, url, () => new StringContent(body ?? "", Encoding.UTF8, "text/plain"), CredentialHeaders(loginInfo), parameters, timeout, retrytime, token).ConfigureAwait(false);
            return ToResult(ret, raw, url, false, false, false);
        }

        /// <summary>POST of bytes as they stand (application/octet-stream), reading the answer as a TResult.</summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<WebResponse<TResult>>> PostToApiBytesAsync<TResult>(byte[] body, string url, LoginInfo loginInfo = null,
            Dictionary<string, string> parameters = null, int timeout = DefaultTimeOut, int retrytime = 3, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WebResponse<TResult>>();
            var raw = await SendAsync(ret, HttpMethod.Post, url, () =>
            {
                var content = new ByteArrayContent(body ?? new byte[0]);
                content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
                return content;
            }, CredentialHeaders(loginInfo), parameters, timeout, retrytime, token).ConfigureAwait(false);
            return ToResult(ret, raw, url, false, true, false);
        }

        /// <summary>
        /// POST of the model as JSON with an administrator token of the given user: the token is
        /// asked for first and sent in the Authorization header; without it nothing is posted.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<WebResponse<TResult>>> PostToApiByAdminToken<TResult, TModel>(TModel model, string url, string userName, string password,
            ENSource source = ENSource.None, Dictionary<string, string> parameters = null, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WebResponse<TResult>>();
            var adminToken = await new DepartmentApiModel.RestTokenManagement(source, userName, password).GetAdminToken(token).ConfigureAwait(false);
            ret.AddReturnedValue(adminToken);
            if (ret.HasError)
                return ret;

            var headers = new Dictionary<string, string> { { "Authorization", adminToken.value } };
            var raw = await SendAsync(ret, HttpMethod.Post, url, () => JsonContent(model), headers, parameters, DefaultTimeOut, 3, token).ConfigureAwait(false);
            return ToResult(ret, raw, url, false, true, false);
        }

        #endregion PostToApi

        #region Stream

        /// <summary>
        /// GET with the given client; the answer is handed back as it came. A failure to reach the
        /// server is an error of the result; with addErrorForHttpStatus so is an answer that is not
        /// a success.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<HttpResponseMessage>> GetStreamAsync(this string url, HttpClient client, Dictionary<string, string> headers = null,
            CancellationToken token = default, bool addErrorForHttpStatus = false)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<HttpResponseMessage>();
            try
            {
                ret.value = await SendRawAsync(client, HttpMethod.Get, url, null, headers, token).ConfigureAwait(false);
                if (addErrorForHttpStatus)
                    ret.AddReturnedHttpStatusCode(ret.value.StatusCode);
            }
            catch (HttpRequestException ex)
            {
                ret.AddReturnedValue(ex, url);
            }
            return ret;
        }

        /// <summary>
        /// POST of the model with the given client (a new one when none is given); a text is sent
        /// as it stands, as JSON the caller already wrote, anything else as its JSON. The answer is
        /// handed back as it came; a failure to reach the server throws.
        /// </summary>
        public static Task<HttpResponseMessage> PostStreamAsync<T>(this T model, string url, HttpClient client = null, Dictionary<string, string> headers = null, CancellationToken token = default)
        {
            return SendRawAsync(client, HttpMethod.Post, url, StreamContent(model), headers, token);
        }

        /// <summary>POST of the model with a new client (see the overload with a client).</summary>
        public static Task<HttpResponseMessage> PostStreamAsync<T>(T model, string url, CancellationToken token)
        {
            return SendRawAsync(null, HttpMethod.Post, url, StreamContent(model), null, token);
        }

        /// <summary>
        /// POST of the model as PostStreamAsync does, with a failure to reach the server or an
        /// answer that is not a success (with its body text) as errors of the result. A cancelled
        /// or timed out call throws.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<HttpResponseMessage>> PostStreamAsyncByHandleError<T>(T model, string url, HttpClient client, Dictionary<string, string> headers = null,
            CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<HttpResponseMessage>();
            try
            {
                ret.value = await SendRawAsync(client, HttpMethod.Post, url, StreamContent(model), headers, token).ConfigureAwait(false);
                if (!ret.value.IsSuccessStatusCode)
                {
                    ret.AddReturnedHttpStatusCode(ret.value.StatusCode);
                    var body = ret.value.Content == null ? null : await ret.value.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!string.IsNullOrWhiteSpace(body))
                        ret.AddError(body, "HttpResponse");
                }
            }
            catch (HttpRequestException ex)
            {
                ret.AddReturnedValue(ex, url);
            }
            return ret;
        }

        /// <summary>Sends the model with the given method, as PostStreamAsync does.</summary>
        public static Task<HttpResponseMessage> SendStreamAsync<T>(T model, string url, HttpClient client, HttpMethod method, CancellationToken token = default)
        {
            return SendRawAsync(client, method, url, StreamContent(model), null, token);
        }

        /// <summary>
        /// DELETE of the address; a failure to reach the server or an answer that is not a success
        /// is an error of the result.
        /// </summary>
        public static Task<ReturnedSaveFuncInfo> DeleteAsync(string url, HttpClient client = null, CancellationToken token = default)
        {
            return DeleteCoreAsync(url, null, client, token);
        }

        /// <summary>DELETE with the body as JSON (for example the list of what is deleted).</summary>
        public static Task<ReturnedSaveFuncInfo> DeleteAsync<T>(string url, T body, HttpClient client, CancellationToken token = default)
        {
            return DeleteCoreAsync(url, JsonContent(body), client, token);
        }

        /// <summary>DELETE of the address with the given client and headers, called on the address.</summary>
        public static Task<ReturnedSaveFuncInfo> DeleteAsync(this string url, HttpClient client, Dictionary<string, string> headers, CancellationToken token = default)
        {
            return DeleteCoreAsync(url, null, client, token, headers);
        }

        /// <summary>The body of an answer read as a T; default when it is empty.</summary>
        public static async Task<T> ReadJsonResponseAsync<T>(this HttpResponseMessage response)
        {
            if (response?.Content == null)
                return default;
            var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (string.IsNullOrWhiteSpace(body))
                return default;
            return JsonConvert.DeserializeObject<T>(body, Json.DefaultOptions);
        }

        /// <summary>
        /// The failure of a call as a result: the exception and, when there was an answer, its
        /// status and body text.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ParseExceptionAsync(HttpRequestException ex, HttpResponseMessage response)
        {
            var ret = new ReturnedSaveFuncInfo();
            ret.AddReturnedValue(ex, response?.RequestMessage?.RequestUri?.ToString() ?? "");
            if (response == null)
                return ret;

            ret.AddReturnedHttpStatusCode(response.StatusCode);
            try
            {
                var body = response.Content == null ? null : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!string.IsNullOrWhiteSpace(body))
                    ret.AddError(body, "HttpResponse");
            }
            catch (Exception readEx)
            {
                ret.AddReturnedValue(readEx);
            }
            return ret;
        }

        #endregion Stream

        #region Core

        private static string WithSlash(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
                return null;
            return url.EndsWith("/") ? url : url + "/";
        }

        private static Dictionary<string, string> CredentialHeaders(string userName, string password, ENSource source)
        {
            return new Dictionary<string, string>
            {
                { "UserName", userName ?? "" },
                { "Password", password ?? "" },
                { "Source", ((short)source).ToString() }
            };
        }

        private static Dictionary<string, string> CredentialHeaders(LoginInfo loginInfo)
        {
            return loginInfo == null ? null : CredentialHeaders(loginInfo.UserName, loginInfo.Password, loginInfo.Source);
        }

        private static Dictionary<string, string> Merge(Dictionary<string, string> first, Dictionary<string, string> second)
        {
            if (second == null)
                return first;
            var merged = new Dictionary<string, string>(first);
            foreach (var pair in second)
                merged[pair.Key] = pair.Value;
            return merged;
        }

        private static HttpContent JsonContent(object model)
        {
            return new StringContent(Json.ToStringJson(model), Encoding.UTF8, "application/json");
        }

        private static HttpContent StreamContent(object model)
        {
            var text = model as string ?? Json.ToStringJson(model);
            return new StringContent(text, Encoding.UTF8, "application/json");
        }

        private static string WithQuery(string url, Dictionary<string, string> parameters)
        {
            if (parameters == null || parameters.Count == 0)
                return url;
            var query = string.Join("&", parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? "")));
            return url + (url.Contains("?") ? "&" : "?") + query;
        }

        private static HttpRequestMessage Request(HttpMethod method, string url, HttpContent content, Dictionary<string, string> headers)
        {
            var request = new HttpRequestMessage(method, url) { Content = content };
            if (headers != null)
                foreach (var header in headers)
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value ?? "");
            return request;
        }

        /// <summary>
        /// One request with the caller's client, or with a new one that is disposed with the
        /// request when the caller gave none.
        /// </summary>
        private static async Task<HttpResponseMessage> SendRawAsync(HttpClient client, HttpMethod method, string url, HttpContent content, Dictionary<string, string> headers, CancellationToken token)
        {
            var own = client == null;
            var http = client ?? CacheableHttpClient.CreateClient();
            try
            {
                using var request = Request(method, url, content, headers);
                return await http.SendAsync(request, token).ConfigureAwait(false);
            }
            finally
            {
                if (own)
                    http.Dispose();
            }
        }

        private static async Task<ReturnedSaveFuncInfo> DeleteCoreAsync(string url, HttpContent content, HttpClient client, CancellationToken token, Dictionary<string, string> headers = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                using var response = await SendRawAsync(client, HttpMethod.Delete, url, content, headers, token).ConfigureAwait(false);
                ret.AddReturnedHttpStatusCode(response.StatusCode);
            }
            catch (HttpRequestException ex)
            {
                ret.AddReturnedValue(ex, url);
            }
            return ret;
        }

        /// <summary>
        /// Sends the request, trying it again (up to retryCount times in all) while the server
        /// cannot be reached or does not answer within timeOut milliseconds. Gives the status and
        /// body text of the answer, or null with the failure added to ret. Cancelling the token
        /// throws.
        /// </summary>
        private static async Task<WebResponse<string>> SendAsync(ReturnedSaveFuncInfo ret, HttpMethod method, string url, Func<HttpContent> content,
            Dictionary<string, string> headers, Dictionary<string, string> parameters, int timeOut, int retryCount, CancellationToken token)
        {
            var address = WithQuery(url, parameters);
            var attempts = Math.Max(1, retryCount);
            for (int attempt = 1; ; attempt++)
            {
                token.ThrowIfCancellationRequested();
                try
                {
                    using var timeout = CancellationTokenSource.CreateLinkedTokenSource(token);
                    if (timeOut > 0)
                        timeout.CancelAfter(timeOut);
                    using var client = CacheableHttpClient.CreateClient();
                    using var request = Request(method, address, content?.Invoke(), headers);
                    using var response = await client.SendAsync(request, timeout.Token).ConfigureAwait(false);
                    var body = response.Content == null ? null : await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    return new WebResponse<string> { HttpClietnStatusCode = response.StatusCode, Data = body };
                }
                catch (OperationCanceledException) when (!token.IsCancellationRequested)
                {
                    if (attempt >= attempts)
                    {
                        ret.AddError($"no answer within {timeOut} ms: {method} {url}", "TimeOut");
                        return null;
                    }
                }
                catch (HttpRequestException ex)
                {
                    if (attempt >= attempts)
                    {
                        ret.AddReturnedValue(ex, $"{method} {url}");
                        return null;
                    }
                }
                await Task.Delay(Math.Min(1000 * attempt, 5000), token).ConfigureAwait(false);
            }
        }

        private static ReturnedSaveFuncInfoWithValue<WebResponse<T>> ToResult<T>(ReturnedSaveFuncInfoWithValue<WebResponse<T>> ret, WebResponse<string> raw, string url,
            bool returnErrorAsNormal, bool detailValue, bool saveLogForHttpStatus200)
        {
            if (raw == null)
                return ret;

            var status = raw.HttpClietnStatusCode;
            var success = (int)status >= 200 && (int)status <= 299;
            ret.value = new WebResponse<T> { HttpClietnStatusCode = status };
            if (!success)
            {
                ret.value.Description = raw.Data;
                Log.Warning("{url} answered {status}: {body}", url, status, raw.Data);
                if (!returnErrorAsNormal)
                {
                    ret.AddReturnedHttpStatusCode(status);
                    if (detailValue && !string.IsNullOrWhiteSpace(raw.Data))
                        ret.AddError(raw.Data, "HttpResponse");
                    return ret;
                }
            }
            else if (saveLogForHttpStatus200)
            {
                Log.Information("{url} answered {status}", url, status);
            }

            try
            {
                ret.value.Data = Parse<T>(raw.Data);
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex, $"{url} answered what is not a {typeof(T).Name}: {raw.Data}");
                return ret;
            }

            if (detailValue && ret.value.Data is ReturnedSaveFuncInfo inner)
                ret.AddReturnedValue(inner);
            return ret;
        }

        /// <summary>
        /// The body read as a T. A text is taken as it stands unless it is written as a JSON string.
        /// </summary>
        private static T Parse<T>(string body)
        {
            if (string.IsNullOrWhiteSpace(body))
                return default;
            if (typeof(T) == typeof(string) && !body.TrimStart().StartsWith("\""))
                return (T)(object)body;
            return JsonConvert.DeserializeObject<T>(body, Json.DefaultOptions);
        }

        #endregion Core
    }
}
