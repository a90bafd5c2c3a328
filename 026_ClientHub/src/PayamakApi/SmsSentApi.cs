/*
 * Wraps an HTTP API for sent-SMS records behind ISmsSentService, with every method turning a call
 * into a result object instead of an exception. Each method joins the stored base address with a
 * route, calls an HttpHelpers method, and lets the helper's outcome flow into the result. For a
 * GET with a success status, it reads the body as text, parses it into an ApiWrapperResponseEntity
 * and keeps its Message as the value. After that, or after a successful delete or save, it calls
 * the reporter. Any exception becomes an error message on the result. The only shared state is the
 * read-only base address and reporter, so calls need no particular order.
 */
using PacketParser;
using PacketParser.Attendance.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Lock;
using PacketParser.Connection.LowLevel.Payamak;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub.PayamakApi
{
    /// <summary>
    /// Each method opens a JaegerMonitor with a using declaration, so it is disposed when the
    /// method returns, on the success, failure and catch paths alike.
    /// </summary>
    public class SmsSentApi : ISmsSentService
    {
        /// <summary>
        /// Used only for ReportSuccess; failed calls never reach it and are seen only through the
        /// returned result's errors.
        /// </summary>
        private readonly ISuccessReporter reporter;
        /// <summary>
        /// The trailing slash lets GetAsync append an id directly, so id 42 gives "api/v1/sent/42";
        /// SaveAsync posts to this route with no id.
        /// </summary>
        const string singleEndpoint = "api/v1/sent/";
        /// <summary>
        /// Serves three methods: GetAllAsync reads it, DeleteListAsync deletes through it, and
        /// GetAllByRefrenceGuidAsync adds a guid segment to it.
        /// </summary>
        const string listEndpoint = "api/v1/sent/list";
        const string deliveryStatsEndpoint = "api/v1/sent/delivery-stats";
        const string searchEndpoint = "api/v1/sent/search";
        const string countEndpoint = "api/v1/sent/count";
        const string referencedIdsEndpoint = "api/v1/sent/referenced-ids";
        /// <summary>
        /// The only constructor shown replaces this initializer with its argument.
        /// </summary>
        private readonly string baseAddress = "https://localhost:7596/";

        public SmsSentApi(string baseAddress, ISuccessReporter reporter)
        {
            this.baseAddress = baseAddress;
            this.reporter = reporter;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<int>> CountAsync(CancellationToken token)
        {
            // Disposed at the end of the method, so it spans the HTTP call, the parsing and any
            // catch path.
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfoWithValue<int>();

            try
            {
                var responseV2Content = await HttpHelpers.GetStreamAsync(baseAddress + countEndpoint, new HttpClient(), null, token);
                // The helper's result is merged into ret before the status check, so the caller
                // sees whatever the helper recorded even when no value is set.
                ret.AddReturnedValue(responseV2Content);
                // Comparing with true also covers a null helper result or a null response: the
                // branch is skipped and ret.value stays at its default. For this int result that
                // means 0, with no error added here and no success reported.
                if (responseV2Content?.value?.IsSuccessStatusCode==true)
                {
                    var response = responseV2Content?.value?.Content?.ReadAsStringAsync();
                    // The count is carried in the wrapper's Message property; if parsing throws,
                    // the catch turns it into an error and ReportSuccess below is skipped.
                    ret.value = (await response).FromJson<ApiWrapperResponseEntity<int>>().Message;
                    reporter.ReportSuccess();
                }
            }
            catch (Exception err)
            {
                ret.AddError(err.Message);
                return ret;
            }

            return ret;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<int>> CountSentTodayMessagesAsync(string senderNumber, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfoWithValue<int>();

            try
            {
                // The sender number goes into the path as given, without the escaping used for
                // query values in the search overload. For example, "3000" gives
                // "api/v1/sent/count/3000". Any restriction to today's messages lies with the
                // server route, since only the number is sent.
                var responseV2Content = await HttpHelpers.GetStreamAsync(baseAddress + $"api/v1/sent/count/{senderNumber}", new HttpClient(), null, token);
                ret.AddReturnedValue(responseV2Content);
                if (responseV2Content?.value?.IsSuccessStatusCode==true)
                {
                    var response = responseV2Content?.value?.Content?.ReadAsStringAsync();
                    ret.value = (await response).FromJson<ApiWrapperResponseEntity<int>>().Message;
                    reporter.ReportSuccess();
                }
            }
            catch (Exception err)
            {
                ret.AddError(err.Message);
                return ret;
            }

            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> DeleteListAsync(List<int> list, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                // The ids are passed to the delete helper with the list route, and no HttpClient
                // is given here. An empty list is sent as it is, without any check on the client
                // side.
                var value = await HttpHelpers.DeleteAsync(baseAddress + listEndpoint, list, null, token);
                // The helper's errors are copied to the returned result, and only its HasError
                // flag decides whether success is reported; the returned result carries no value.
                ret.AddReturnedValue(value);
                if (value.HasError is false)
                    reporter.ReportSuccess();
            }
            catch (Exception err)
            {
                ret.AddError(err.Message);
                return ret;
            }

            return ret;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsSent>>> GetAllAsync(CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfoWithValue<List<BaseSmsSent>>();

            try
            {
                // Same route that DeleteListAsync targets, read here with a GET.
                var responseV2Content = await HttpHelpers.GetStreamAsync(baseAddress + listEndpoint, new HttpClient(), null, token);
                ret.AddReturnedValue(responseV2Content);
                if (responseV2Content?.value?.IsSuccessStatusCode==true)
                {
                    var response = responseV2Content?.value?.Content?.ReadAsStringAsync();
                    // The null-conditional call leaves ret.value null if the body text is null,
                    // rather than throwing.
                    ret.value = (await response)?.FromJson<ApiWrapperResponseEntity<List<BaseSmsSent>>>().Message;
                    reporter.ReportSuccess();
                }
            }
            catch (Exception err)
            {
                ret.AddError(err.Message);
                return ret;
            }

            return ret;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsSent>>> GetAllAsync(string number, DeliveryStatus? deliverySt, string message, string senderNumber, DateTime? date1, DateTime? date2, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfoWithValue<List<BaseSmsSent>>();

            try
            {
                // The number parameter is always present, even when empty: a null number and the
                // message "hi there" give "?number=&message=hi%20there". EscapeDataString encodes
                // spaces and reserved characters.
                string uri = $"?number={Uri.EscapeDataString(number ?? string.Empty)}";

                if (deliverySt != null)
                {
                    // The nullable enum is written with its default ToString, which gives a member
                    // name, or the number for an undefined value. It is not escaped.
                    uri += $"&deliverySt={deliverySt}";
                }

                // Null and empty strings both leave the parameter out, so the server cannot tell
                // them apart.
                if (string.IsNullOrEmpty(message) is false)
                {
                    uri += $"&message={Uri.EscapeDataString(message)}";
                }

                if (string.IsNullOrEmpty(senderNumber) is false)
                {
                    uri += $"&senderNumber={Uri.EscapeDataString(senderNumber)}";
                }

                if (date1 != null)
                {
                    // The date is written with DateTime's default ToString under the current
                    // culture and is not escaped, so the query text depends on the thread's
                    // culture.
                    uri += $"&date1={date1}";
                }

                if (date2 != null)
                {
                    uri += $"&date2={date2}";
                }

                // Search parameters go only in the query string; the route itself is fixed.
                var responseV2Content = await HttpHelpers.GetStreamAsync(baseAddress + searchEndpoint + uri, new HttpClient(), null, token);
                ret.AddReturnedValue(responseV2Content);
                if (responseV2Content?.value?.IsSuccessStatusCode==true)
                {
                    var response = responseV2Content?.value?.Content?.ReadAsStringAsync();
                    ret.value = (await response)?.FromJson<ApiWrapperResponseEntity<List<BaseSmsSent>>>().Message;
                    reporter.ReportSuccess();
                }
            }
            catch (Exception err)
            {
                ret.AddError(err.Message);
                return ret;
            }

            return ret;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsSent>>> GetAllByRefrenceGuidAsync(Guid referenceGuid, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfoWithValue<List<BaseSmsSent>>();

            try
            {
                // The guid uses its default string form, 32 hex digits grouped by hyphens, as an
                // extra path segment after the list route.
                var responseV2Content = await HttpHelpers.GetStreamAsync(baseAddress + listEndpoint + $"/{referenceGuid}", new HttpClient(), null, token);
                ret.AddReturnedValue(responseV2Content);
                if (responseV2Content?.value?.IsSuccessStatusCode==true)
                {
                    var response = responseV2Content?.value?.Content?.ReadAsStringAsync();
                    ret.value = (await response)?.FromJson<ApiWrapperResponseEntity<List<BaseSmsSent>>>().Message;
                    reporter.ReportSuccess();
                }
            }
            catch (Exception err)
            {
                ret.AddError(err.Message);
                return ret;
            }

            return ret;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<Dictionary<short, long>>> GetAllCountDeliverStatus(CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfoWithValue<Dictionary<short, long>>();

            try
            {
                var responseV2Content = await HttpHelpers.GetStreamAsync(baseAddress + deliveryStatsEndpoint, new HttpClient(), null, token);
                ret.AddReturnedValue(responseV2Content);
                if (responseV2Content?.value?.IsSuccessStatusCode==true)
                {
                    var response = responseV2Content?.value?.Content?.ReadAsStringAsync();
                    // The JSON body must map to a dictionary keyed by short with long values; a
                    // body that does not fit makes the parser throw, and the catch records the
                    // error.
                    ret.value = (await response)?.FromJson<ApiWrapperResponseEntity<Dictionary<short, long>>>().Message;
                    reporter.ReportSuccess();
                }
            }
            catch (Exception err)
            {
                ret.AddError(err.Message);
                return ret;
            }

            return ret;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<BaseSmsSent>> GetAsync(int id, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfoWithValue<BaseSmsSent>();

            try
            {
                // If the id is negative, its minus sign is kept, so -5 requests "api/v1/sent/-5".
                var responseV2Content = await HttpHelpers.GetStreamAsync(baseAddress + singleEndpoint + id.ToString(), new HttpClient(), null, token);
                ret.AddReturnedValue(responseV2Content);
                if (responseV2Content?.value?.IsSuccessStatusCode==true)
                {
                    var response = responseV2Content?.value?.Content?.ReadAsStringAsync();
                    ret.value = (await response)?.FromJson<ApiWrapperResponseEntity<BaseSmsSent>>().Message;
                    reporter.ReportSuccess();
                }
            }
            catch (Exception err)
            {
                ret.AddError(err.Message);
                return ret;
            }

            return ret;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<long>>> GetRefrensedIdsAsync(int accId, int count, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfoWithValue<List<long>>();

            try
            {
                // Both numbers become path segments: accId 7 and count 10 give
                // "api/v1/sent/referenced-ids/7/10". The ids come back as long, whereas GetAsync
                // takes an int id.
                var responseV2Content = await HttpHelpers.GetStreamAsync(baseAddress + referencedIdsEndpoint + $"/{accId}/{count}", new HttpClient(), null, token);
                ret.AddReturnedValue(responseV2Content);
                if (responseV2Content?.value?.IsSuccessStatusCode==true)
                {
                    var response = responseV2Content?.value?.Content?.ReadAsStringAsync();
                    ret.value = (await response)?.FromJson<ApiWrapperResponseEntity<List<long>>>().Message;
                    reporter.ReportSuccess();
                }
            }
            catch (Exception err)
            {
                ret.AddError(err.Message);
                return ret;
            }

            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(BaseSmsSent item, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                string endpoint = baseAddress + singleEndpoint;
                // This helper returns the response itself rather than a wrapped result, so nothing
                // is merged into ret. The response body is never read, so the caller learns only
                // whether the save succeeded, not anything the server sent back.
                var value = await HttpHelpers.PostStreamAsync(item, endpoint, new HttpClient(), null, token);
                // On a non-success status the result carries an error naming the status code.
                if (value.IsSuccessStatusCode)
                    reporter.ReportSuccess();
                else
                    ret.AddError($"Save failed with status {value.StatusCode}");
            }
            catch (Exception err)
            {
                ret.AddError(err.Message);
                return ret;
            }

            return ret;
        }
    }
}
