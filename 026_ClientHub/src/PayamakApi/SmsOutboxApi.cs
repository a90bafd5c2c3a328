/*
 * Wraps an HTTP API for an SMS outbox, with calls to count, list, fetch the next message for a
 * sender, save, delete, read scheduling dates, pick an account id and update delivery status. Each
 * method opens a tracing monitor, builds a URL from the base address and a fixed endpoint, and
 * calls HttpHelpers with a fresh HttpClient. It then folds the outcome into a ReturnedSaveFuncInfo
 * result. Read calls unwrap the JSON body's Message field only on a success status. Every
 * exception thrown inside a call becomes error text on the result instead of propagating, and the
 * shared reporter is told only about successful calls.
 */
using Newtonsoft.Json.Linq;
using PacketParser;
using PacketParser.Attendance.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Connection;
using PacketParser.Connection.LowLevel.Accounting;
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
    public class SmsOutboxApi : ISmsOutboxService
    {
        /// <summary>
        /// Called once after each call whose status is a success; it is never told about failures.
        /// </summary>
        private readonly ISuccessReporter reporter;
        /// <summary>
        /// The only constructor overwrites this initial value. Endpoints are joined by plain string
        /// concatenation and have no leading slash, so the base address must end with "/" to form a
        /// valid path.
        /// </summary>
        private readonly string baseAddress = "https://localhost:7596/";
        /// <summary>
        /// Ends with "/" because NextMessageGsmAsync appends the sender number directly after it.
        /// </summary>
        private const string nextEndpoint = "api/v1/outbox/next/";
        private const string listEndpoint = "api/v1/outbox/list";
        private const string singleEndpoint = "api/v1/outbox";
        private const string countEndpoint = "api/v1/outbox/count";
        private const string deliveryStatusEndpoint = "api/v1/outbox/delivery-status";
        private const string schedulingDateEndpoint = "api/v1/outbox/scheduling-dates";
        private const string selectAccountEndpoint = "api/v1/outbox/select-account";
        /// <summary>
        /// Stores the address and reporter as given; neither is checked for null here.
        /// </summary>
        public SmsOutboxApi(string baseAddress, ISuccessReporter reporter)
        {
            this.baseAddress = baseAddress;
            this.reporter = reporter;
        }
        /// <summary>
        /// Gets the message count; ret.value stays 0 unless the response status is a success.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<int>> CountAsync(CancellationToken token)
        {
            using JaegerMonitor monitor = new JaegerMonitor(nameof(CountAsync));
            var ret = new ReturnedSaveFuncInfoWithValue<int>();
            try
            {
                // Each call creates its own HttpClient and passes the caller's token through, so
                // cancellation is handled inside HttpHelpers.
                var res = await HttpHelpers.GetStreamAsync(baseAddress + countEndpoint, new HttpClient(), token: token);
                _ = ret.AddReturnedValue(res, ReturnedState.Read);
                // The null-conditional chain treats a missing wrapper or missing response the same
                // as a failed status: no value is set and the reporter is not called.
                if (res?.value?.IsSuccessStatusCode == true)
                {
                    // The API wraps every payload in ApiWrapperResponseEntity, and the Message
                    // field carries the actual data.
                    ret.value =
                        Json.FromJson<ApiWrapperResponseEntity<int>>(await
                        res.value.Content.ReadAsStringAsync()).Message;
                    reporter.ReportSuccess();
                }
            }
            catch (Exception ex)
            {
                // Only the message text is kept; the exception type and stack trace are dropped.
                _ = ret.AddError(ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// Sends the ids in the body of a DELETE request to the list endpoint. Success here is
        /// judged by the helper's HasError rather than by a status code.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteListAsync(List<int> list, CancellationToken token)
        {
            using JaegerMonitor monitor = new JaegerMonitor(nameof(DeleteListAsync));
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var res = await HttpHelpers.DeleteAsync(baseAddress + listEndpoint, list, new HttpClient(), token);
                _ = ret.AddReturnedValue(res, ReturnedState.Read);
                // res is dereferenced without a null check, so a null result would raise an
                // exception that the catch below turns into error text.
                if (!res.HasError)
                {
                    reporter.ReportSuccess();
                }
            }
            catch (Exception ex)
            {
                _ = ret.AddError(ex.Message);
            }
            return ret;
        }


        /// <summary>
        /// Fetches outbox messages, optionally bounded by two dates, with the st flag always
        /// included in the query.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsOutBox>>> GetAllAsync(CancellationToken token, DateTime? date1, DateTime? date2, bool st)
        {
            using JaegerMonitor monitor = new JaegerMonitor(nameof(GetAllAsync));
            var ret = new ReturnedSaveFuncInfoWithValue<List<BaseSmsOutBox>>();
            try
            {
                // The flag goes in as a bare query item with no name; st = true gives "?True".
                var postFix = $"?{st}";
                if (date1 != null)
                {
                    // Interpolating a DateTime? uses the value's default ToString, so the date
                    // text follows the current culture's format.
                    postFix += $"&date1={date1}";
                }
                if (date2 != null)
                {
                    postFix += $"&date2={date2}";
                }
                // With st = false and only date2 set, the request path is
                // "api/v1/outbox/list?False&date2=" followed by the formatted date.
                var res = await HttpHelpers.GetStreamAsync(baseAddress + listEndpoint + postFix, new HttpClient(), token: token);
                _ = ret.AddReturnedValue(res, ReturnedState.Read);
                if (res?.value?.IsSuccessStatusCode == true)
                {
                    ret.value =
                        Json.FromJson<ApiWrapperResponseEntity<List<BaseSmsOutBox>>>(await
                        res.value.Content.ReadAsStringAsync()).Message;
                    reporter.ReportSuccess();
                }
            }
            catch (Exception ex)
            {
                _ = ret.AddError(ex.Message);
            }
            return ret;
        }
        /// <summary>
        /// Returns the scheduling dates as plain strings, exactly as the API sends them, with no
        /// parsing into DateTime.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<string>>> GetAllScadulingDateShAsync(CancellationToken token)
        {
            using JaegerMonitor monitor = new JaegerMonitor(nameof(GetAllScadulingDateShAsync));
            var ret = new ReturnedSaveFuncInfoWithValue<List<string>>();
            try
            {
                var res = await HttpHelpers.GetStreamAsync(baseAddress + schedulingDateEndpoint, new HttpClient(), token: token);
                _ = ret.AddReturnedValue(res, ReturnedState.Read);
                if (res?.value?.IsSuccessStatusCode == true)
                {
                    ret.value =
                        Json.FromJson<ApiWrapperResponseEntity<List<string>>>(await
                        res.value.Content.ReadAsStringAsync()).Message;
                    reporter.ReportSuccess();
                }
            }
            catch (Exception ex)
            {
                _ = ret.AddError(ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// Asks the API for the next outbox message for one sender number and sender type;
        /// ret.value stays null when the status is not a success.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<BaseSmsOutBox>> NextMessageGsmAsync(string senderNumber, EnSmsSenderType _type, CancellationToken token)
        {
            using JaegerMonitor monitor = new JaegerMonitor(nameof(NextMessageGsmAsync));
            var ret = new ReturnedSaveFuncInfoWithValue<BaseSmsOutBox>();
            try
            {
                var res = await HttpHelpers
                    .GetStreamAsync(baseAddress + nextEndpoint + senderNumber + $"?type={_type}", new HttpClient(), token: token);
                _ = ret.AddReturnedValue(res, ReturnedState.Read);
                if (res?.value?.IsSuccessStatusCode == true)
                {
                    ret.value =
                        Json.FromJson<ApiWrapperResponseEntity<BaseSmsOutBox>>(await
                        res.value.Content.ReadAsStringAsync()).Message;
                    reporter.ReportSuccess();
                }
            }
            catch (Exception ex)
            {
                _ = ret.AddError(ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// Posts one message to the single-item endpoint.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<int>>> SaveAsync(BaseSmsOutBox item, CancellationToken token = default)
        {
            using JaegerMonitor monitor = new JaegerMonitor(nameof(SaveAsync));
            var ret = new ReturnedSaveFuncInfoWithValue<List<int>>();
            try
            {
                var url = baseAddress + singleEndpoint;
                // PostStreamAsync returns the raw response rather than a wrapped result, so
                // AddReturnedValue is not used here.
                var result = await HttpHelpers.PostStreamAsync(item, url, new HttpClient(), token: token);
                // The response body is read only as the error text, so the returned list of ids
                // always stays at its default; callers only learn success or failure through the
                // absence of errors.
                if (result.IsSuccessStatusCode)
                {
                    reporter.ReportSuccess();
                }
                else
                {
                    _ = ret.AddError(await result.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
                _ = ret.AddError(ex.Message);
            }
            return ret;
        }


        /// <summary>
        /// Posts the whole list in one request to the same URL that GetAllAsync and DeleteListAsync
        /// use; the HTTP method is what separates the three.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(List<BaseSmsOutBox> items, CancellationToken token = default)
        {
            using JaegerMonitor monitor = new JaegerMonitor(nameof(SaveRangeAsync));
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var url = baseAddress + listEndpoint;
                var result = await HttpHelpers.PostStreamAsync(items, url, new HttpClient(), token: token);
                // As with SaveAsync, only the status code is checked; the response body is kept
                // only as the error text when the status is not a success.
                if (result.IsSuccessStatusCode)
                {
                    reporter.ReportSuccess();
                }
                else
                {
                    _ = ret.AddError(await result.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
                _ = ret.AddError(ex.Message);
            }
            return ret;
        }
        /// <summary>
        /// Asks the API which account id to use; the result is 0 when the status is not a success.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<int>> SelectAccountIdAsync(CancellationToken token)
        {
            using JaegerMonitor monitor = new JaegerMonitor(nameof(SelectAccountIdAsync));
            var ret = new ReturnedSaveFuncInfoWithValue<int>();
            try
            {
                var res = await HttpHelpers.GetStreamAsync(baseAddress + selectAccountEndpoint, new HttpClient(), token: token);
                _ = ret.AddReturnedValue(res, ReturnedState.Read);
                if (res?.value?.IsSuccessStatusCode == true)
                {
                    ret.value =
                        Json.FromJson<ApiWrapperResponseEntity<int>>(await
                        res.value.Content.ReadAsStringAsync()).Message;
                    reporter.ReportSuccess();
                }
            }
            catch (Exception ex)
            {
                _ = ret.AddError(ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// Sends both values only in the query string; deliverySt = 2 and referencedId = 15 give
        /// "api/v1/outbox/delivery-status?deliverySt=2&amp;referencedId=15".
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateDeliveryStatusAsync(int deliverySt, long referencedId, CancellationToken token)
        {
            using JaegerMonitor monitor = new JaegerMonitor(nameof(UpdateDeliveryStatusAsync));
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                string url = baseAddress + deliveryStatusEndpoint + $"?deliverySt={deliverySt}&referencedId={referencedId}";
                // The PUT carries an empty string as its body because all the data is already in
                // the URL.
                var result = await HttpHelpers.SendStreamAsync("", url, new HttpClient(), HttpMethod.Put, token: token);
                if (result.IsSuccessStatusCode)
                {
                    reporter.ReportSuccess();
                }
                else
                {
                    // A non-success response puts the response body into the errors, unlike the
                    // read calls, which leave the result without an error and without a value
                    // when the status is not a success.
                    _ = ret.AddError(await result.Content.ReadAsStringAsync());
                }
            }
            catch (Exception ex)
            {
                _ = ret.AddError(ex.Message);
            }
            return ret;
        }
    }
}
