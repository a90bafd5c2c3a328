/*
 * Client for a remote licence-check HTTP service. Each async method builds a URL from the instance
 * base address, a fixed relative path and a query string. It then sends a GET through
 * HttpHelpers.GetStreamAsync or an empty-body POST through HttpHelpers.PostStreamAsync, and
 * reports the outcome in a ReturnedSaveFuncInfo object instead of throwing. Getters unwrap the
 * Message field of an ApiWrapperResponseEntity<T> JSON body as the value. Most setters count a
 * call as done only when the status is a success and Message equals "Ok". Successful paths call
 * the shared reporter's ReportSuccess, and each method runs inside a JaegerMonitor scope named
 * after itself.
 */
using PacketParser;
using PacketParser.Attendance.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Lock;
using PacketParser.Entities;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub.WelreTra.LockApi
{
    /// <summary>
    /// Implements ICheckActivationService. Instances hold only the base address and the reporter,
    /// both set once in the constructor, and each call builds its own request.
    /// </summary>
    public  class CheckActivationApi : ICheckActivationService
    {
        #region Endpoints
        /// <summary>
        /// Relative paths are joined to baseAddress by plain string concatenation with no separator
        /// added, so the base address must end with a slash or the path merges into its last
        /// segment. Several paths serve two methods: this one, activeDateEndpoint and
        /// clientSetEndpoint are each read with GET and written with POST.
        /// </summary>
        private const string activationCodeEndpoint = "api/v1/checkactivation/activation-code";
        private const string removeScaleNoEndpoint = "api/v1/checkactivation/remove-scale-no-and-days";
        private const string removeDaysEndpoint = "api/v1/checkactivation/remove-days";
        private const string lkSerialEndpoint = "api/v1/checkactivation/lk-serial";
        private const string hoghooghActivationCodeEndpoint = "api/v1/checkactivation/hoghoogh-activation-code";
        private const string activeDateEndpoint = "api/v1/checkactivation/active-date";
        private const string applicationTypeEndpoint = "api/v1/checkactivation/application-type";
        private const string checkLkWithWebserviceEndpoint = "api/v1/checkactivation/check-lk-with-webservice";
        private const string hozoorTypeEndpoint = "api/v1/checkactivation/hozoor-type";
        private const string clientSetEndpoint = "api/v1/checkactivation/client-set";
        private const string NumberOfDaysEndpoint = "api/v1/checkactivation/number-of-days";
        private const string ScaleNoEndpoint = "api/v1/checkactivation/scale-no";
        #endregion
        /// <summary>
        /// The initializer is always replaced in the constructor, which falls back to the same
        /// LockApiAddress.BaseAddress value.
        /// </summary>
        private readonly string baseAddress = LockApiAddress.BaseAddress;
        /// <summary>
        /// Dereferenced without a null check on every successful call. With a null reporter the
        /// resulting exception is caught like any other and the call comes back with an error, even
        /// if a getter has already filled ret.value.
        /// </summary>
        private readonly PacketParser.Connection.LowLevel.Accounting.Lock.ISuccessReporter reporter;

        public CheckActivationApi(string baseAddress, PacketParser.Connection.LowLevel.Accounting.Lock.ISuccessReporter reporter)
        {
            // Only null falls back to the default address; any non-null string is used as given.
            this.baseAddress = baseAddress ?? LockApiAddress.BaseAddress;
            this.reporter = reporter;
        }

        /// <summary>
        /// Posts an empty body and checks only the status code. A non-success status skips
        /// ReportSuccess but adds no error, so the returned info has errors only when an exception
        /// was thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckLKWithWebServiceAsync(Package package, CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor(nameof(CheckLKWithWebServiceAsync));
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // package enters the query through its string form via interpolation.
                string url = $"{baseAddress + checkLkWithWebserviceEndpoint}" + $"?package={package}";
              
                if ((await PacketParser.HttpHelpers.PostStreamAsync("", url, token)).IsSuccessStatusCode)
                {
                    reporter.ReportSuccess();
                }
            }
            catch (Exception e1)
            {
                // All exceptions land here, including cancellation through token, so a cancelled
                // call returns an info holding only the exception message instead of throwing.
                ret.AddError(e1.Message);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationCodeAsync(Package package, CancellationToken token)
        {
            using var monitor = new JaegerMonitor(nameof(GetActivationCodeAsync));
            ReturnedSaveFuncInfoWithValue<string> ret = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                string url = $"{baseAddress + activationCodeEndpoint}" + $"?package={package}";
                // The helper's result wraps the HttpResponseMessage in its value field. A new
                // HttpClient is created for each call.
                var h = await HttpHelpers.GetStreamAsync(url, new HttpClient(), token:token);
                // Copies the helper's outcome into ret before the status check, so it reaches the
                // caller even when the body is never read.
                ret.AddReturnedValue(h);
                // Comparing the nullable result with true covers a null h, a null value and a
                // failed status together. In each of these cases ret.value keeps its default.
                if (h?.value?.IsSuccessStatusCode == true)
                {                   
                    // The service wraps every payload in ApiWrapperResponseEntity and puts the
                    // actual value in Message, so only that field is returned.
                    ret.value = Json.FromJson<ApiWrapperResponseEntity<string>>(await h.value.Content.ReadAsStringAsync()).Message;
                    reporter.ReportSuccess();
                }

            }
            catch (Exception e1)
            {
                ret.AddError(e1.Message);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<DateTime>> GetActiveDateAsync(Package package, CancellationToken token)
        {
            using var monitor = new JaegerMonitor(nameof(GetActiveDateAsync));
            ReturnedSaveFuncInfoWithValue<DateTime> ret = new ReturnedSaveFuncInfoWithValue<DateTime>();
            try
            {
                // On a non-success status ret.value stays default(DateTime). Callers must check
                // the recorded outcome rather than the date alone.
                string url = $"{baseAddress + activeDateEndpoint}" + $"?package={package}";
                var h = await HttpHelpers.GetStreamAsync(url, new HttpClient(), token:token);
                ret.AddReturnedValue(h);
                if (h?.value?.IsSuccessStatusCode == true)
                {                    
                    ret.value = Json.FromJson<ApiWrapperResponseEntity<DateTime>>(await h.value.Content.ReadAsStringAsync()).Message;
                    reporter.ReportSuccess();
                }

            }
            catch (Exception e1)
            {
                ret.AddError(e1.Message);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<Level_Accounting>> GetApplicationTypeAsync(string softwareSerial, string hardwareSerial, string activationCode, CancellationToken token)
        {
            using var monitor = new JaegerMonitor(nameof(GetApplicationTypeAsync));
            ReturnedSaveFuncInfoWithValue<Level_Accounting> ret = new ReturnedSaveFuncInfoWithValue<Level_Accounting>();
            try
            {
                // The three values are concatenated into the query without escaping, so they must
                // already be URL-safe. An & inside a serial would start a new query parameter.
                string url = $"{baseAddress}" + applicationTypeEndpoint + "?softwareSerial=" + softwareSerial + "&hardwareSerial=" + hardwareSerial + "&activationCode=" + activationCode;
                var h = await HttpHelpers.GetStreamAsync(url, new HttpClient(), token:token);
                ret.AddReturnedValue(h);
                if (h?.value?.IsSuccessStatusCode == true)
                {
                    // Message is deserialized directly as Level_Accounting, so the JSON body must
                    // hold a value that type can be read from.
                    ret.value = Json.FromJson<ApiWrapperResponseEntity<Level_Accounting>>(await h.value.Content.ReadAsStringAsync()).Message;
                    reporter.ReportSuccess();
                }

            }
            catch (Exception e1)
            {
                ret.AddError(e1.Message);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetClientSetAsync(Package package,CancellationToken token)
        {
            using var monitor = new JaegerMonitor(nameof(GetClientSetAsync));
            ReturnedSaveFuncInfoWithValue<string> ret = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                string url = $"{baseAddress + clientSetEndpoint}" + $"?package={package}";
                var h = await HttpHelpers.GetStreamAsync(url, new HttpClient(), token: token);
                ret.AddReturnedValue(h);
                if (h?.value?.IsSuccessStatusCode == true)
                {
                    ret.value = Json.FromJson<ApiWrapperResponseEntity<string>>(await h.value.Content.ReadAsStringAsync()).Message;
                    reporter.ReportSuccess();
                }

            }
            catch (Exception e1)
            {
                ret.AddError(e1.Message);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<LevelHozor>> GetHozorTypeAsync(string softwareSerial, string hardwareSerial, string activationCode, bool isDemo, CancellationToken token)
        {
            using var monitor = new JaegerMonitor(nameof(GetHozorTypeAsync));
            ReturnedSaveFuncInfoWithValue<LevelHozor> ret = new ReturnedSaveFuncInfoWithValue<LevelHozor>();
            try
            {
                // A bool interpolates as "True" or "False", so isDemo=true is sent as
                // &isDemo=True. The serials and activation code are inserted unescaped, as in
                // GetApplicationTypeAsync.
                string url = $"{baseAddress}{hozoorTypeEndpoint}" + $"?softwareSerial={softwareSerial}&hardwareSerial={hardwareSerial}&activationCode={activationCode}&isDemo={isDemo}";
                var h = await HttpHelpers.GetStreamAsync(url, new HttpClient(), token: token);
                ret.AddReturnedValue(h);
                if (h?.value?.IsSuccessStatusCode == true)
                {
                    ret.value = Json.FromJson<ApiWrapperResponseEntity<LevelHozor>>(await h.value.Content.ReadAsStringAsync()).Message;
                    reporter.ReportSuccess();
                }

            }
            catch (Exception e1)
            {
                ret.AddError(e1.Message);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<short>> GetNumberOfDaysAsync(Package package,CancellationToken token)
        {
            using var monitor = new JaegerMonitor(nameof(GetNumberOfDaysAsync));
            ReturnedSaveFuncInfoWithValue<short> ret = new ReturnedSaveFuncInfoWithValue<short>();
            try
            {
                // On failure ret.value stays 0, which callers cannot tell from a real zero day
                // count without checking the recorded outcome.
                string url = $"{baseAddress + NumberOfDaysEndpoint}"+$"?package={package}";
                var h = await HttpHelpers.GetStreamAsync(url, new HttpClient(), token:token);
                ret.AddReturnedValue(h);
                if (h?.value?.IsSuccessStatusCode == true)
                {                   
                    ret.value = Json.FromJson<ApiWrapperResponseEntity<short>>(await h.value.Content.ReadAsStringAsync()).Message;
                    reporter.ReportSuccess();
                }

            }
            catch (Exception e1)
            {
                ret.AddError(e1.Message);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetScaleNoAsync(CancellationToken token)
        {
            using var monitor = new JaegerMonitor(nameof(GetScaleNoAsync));
            ReturnedSaveFuncInfoWithValue<string> ret = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                // This is the only getter with no query string; the request goes to the bare
                // scale-number path.
                var h = await HttpHelpers.GetStreamAsync(baseAddress + ScaleNoEndpoint, new HttpClient(), token:token);
                ret.AddReturnedValue(h);
                if (h?.value?.IsSuccessStatusCode == true)
                {
                    ret.value = Json.FromJson<ApiWrapperResponseEntity<string>>(await h.value.Content.ReadAsStringAsync()).Message;
                    reporter.ReportSuccess();
                }

            }
            catch (Exception e1)
            {
                ret.AddError(e1.Message);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<string>> RemoveScaleNoAndDaysAsync(string activationCode, CancellationToken token)
        {
            using var monitor = new JaegerMonitor(nameof(RemoveScaleNoAndDaysAsync));
            ReturnedSaveFuncInfoWithValue<string> ret = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                // Writes the path out literally, with the same text as removeScaleNoEndpoint. It
                // sends no package, only the activation code, and uses GET even though it removes
                // data.
                string url = $"{baseAddress}api/v1/checkactivation/remove-scale-no-and-days?activationCode={activationCode}";
                var h = await HttpHelpers.GetStreamAsync(url, new HttpClient(), token: token);
                ret.AddReturnedValue(h);
                if (h?.value?.IsSuccessStatusCode == true)
                {                   
                    ret.value = Json.FromJson<ApiWrapperResponseEntity<string>>(await h.value.Content.ReadAsStringAsync()).Message;
                    reporter.ReportSuccess();
                }

            }
            catch (Exception e1)
            {
                ret.AddError(e1.Message);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SetActivateDateAsync(DateTime value, Package package, CancellationToken token)
        {
            using var monitor = new JaegerMonitor(nameof(SetActivateDateAsync));
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // The DateTime is formatted by interpolation with the current culture and is not
                // escaped. The text the server receives therefore depends on the process culture
                // and may contain spaces or slashes.
                string url = $"{baseAddress + activeDateEndpoint}" + $"?value={value}&package={package}";
                var response = await HttpHelpers.PostStreamAsync("",url, token);

                // A null response falls through with no error recorded, and so does a non-success
                // status inside the block. Only a success status with a Message other than "Ok"
                // adds an error.
                if (response != null)
                {
                    // The raw body is kept so that, on rejection, the whole server reply becomes
                    // the error text.
                    var jsonResult = await response.Content.ReadAsStringAsync();
                    if (response.IsSuccessStatusCode)
                    {                       
                        ApiWrapperResponseEntity<string> jsonResultModel = Json.FromJson<ApiWrapperResponseEntity<string>>(await response.Content.ReadAsStringAsync());
                        // An exact, case-sensitive comparison: "OK" or "ok" is treated as a
                        // rejection.
                        if (jsonResultModel.Message != "Ok")
                        {
                            ret.AddError(jsonResult);
                        }
                        else
                        {
                            reporter.ReportSuccess();
                        }
                    }
                }

            }
            catch (Exception e1)
            {
                ret.AddError(e1.Message);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SetClientSetAsync(string value, Package package, CancellationToken token)
        {
            using var monitor = new JaegerMonitor(nameof(SetClientSetAsync));
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // Unlike the other setters, this one escapes value and turns null into an empty
                // string. A value of "a&b" is therefore sent as a%26b and cannot split the query.
                string url = $"{baseAddress + clientSetEndpoint}" + $"?value={Uri.EscapeDataString(value ?? "")}&package={package}";
                var response = await HttpHelpers.PostStreamAsync("", url, token);
                // Returns the result of AddError directly, so a null response produces an explicit
                // error instead of an empty result.
                if (response == null)
                    return ret.AddError("No answer from the licence service.");
                var jsonResult = await response.Content.ReadAsStringAsync();
                // Any non-success status or any Message other than "Ok" is a failure. The
                // null-conditional operator also treats a body that deserializes to null as a
                // failure, and the raw body is recorded as the error.
                if (!response.IsSuccessStatusCode || Json.FromJson<ApiWrapperResponseEntity<string>>(jsonResult)?.Message != "Ok")
                    ret.AddError(jsonResult);
                else
                    reporter.ReportSuccess();
            }
            catch (Exception e1)
            {
                ret.AddError(e1.Message);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SetActivationCodeAsync(string value, Package package, CancellationToken token)
        {
            using var monitor = new JaegerMonitor(nameof(SetActivationCodeAsync));
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // Same flow as SetActivateDateAsync: value is inserted unescaped, a null response
                // or non-success status adds no error, and only a Message other than "Ok" on
                // success is recorded.
                string url = $"{baseAddress + activationCodeEndpoint}"+$"?value={value}&package={package}";
                var response = await HttpHelpers.PostStreamAsync("",url, token);
                if (response != null)
                {
                    var jsonResult = await response.Content.ReadAsStringAsync();
                    if (response.IsSuccessStatusCode)
                    {
                        ApiWrapperResponseEntity<string> jsonResultModel = Json.FromJson<ApiWrapperResponseEntity<string>>(await response.Content.ReadAsStringAsync());
                        if (jsonResultModel.Message != "Ok")
                        {
                            ret.AddError(jsonResult);
                        }
                        else
                        {
                            reporter.ReportSuccess();
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                ret.AddError(e1.Message);
            }
            return ret;
        }

        /// <summary>
        /// Takes package before value, the reverse of the other setters. A call with positional
        /// string arguments must follow this order.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetHoghoghActivationCodeAsync(Package package, string value, CancellationToken token)
        {
            using var monitor = new JaegerMonitor(nameof(SetHoghoghActivationCodeAsync));
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                string url = $"{baseAddress + hoghooghActivationCodeEndpoint}"+$"?value={value}&package={package}";
                var response = await HttpHelpers.PostStreamAsync("", url, token);
                if (response != null)
                {
                    var jsonResult = await response.Content.ReadAsStringAsync();
                    if (response.IsSuccessStatusCode)
                    {
                        ApiWrapperResponseEntity<string> jsonResultModel = Json.FromJson<ApiWrapperResponseEntity<string>>(await response.Content.ReadAsStringAsync());
                        if (jsonResultModel.Message != "Ok")
                        {
                            ret.AddError(jsonResult);
                        }
                        else
                        {
                            reporter.ReportSuccess();
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                ret.AddError(e1.Message);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SetLkSerialAsync(string version,Package package, long value, bool isDemo, CancellationToken token)
        {
            using var monitor = new JaegerMonitor(nameof(SetLkSerialAsync));
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // value is a long and interpolates as plain digits. isDemo becomes "True" or
                // "False", and version is inserted unescaped.
                string url = $"{baseAddress + lkSerialEndpoint}" + $"?version={version}&value={value}&package={package}&isDemo={isDemo}";
                var response = await HttpHelpers.PostStreamAsync("",url,token);

                // As in the other older-style setters, a missing response or a failed status
                // returns without an error and without ReportSuccess.
                if (response != null)
                {
                    var jsonResult = await response.Content.ReadAsStringAsync();
                    if (response.IsSuccessStatusCode)
                    {
                        ApiWrapperResponseEntity<string> jsonResultModel = Json.FromJson<ApiWrapperResponseEntity<string>>(await response.Content.ReadAsStringAsync());
                        if (jsonResultModel.Message != "Ok")
                        {
                            ret.AddError(jsonResult);
                        }
                        else
                        {
                            reporter.ReportSuccess();
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                ret.AddError(e1.Message);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<string>> SetRemoveDaysAsync(string activationCode, Package package, CancellationToken token)
        {
            using var monitor = new JaegerMonitor(nameof(SetRemoveDaysAsync));
            ReturnedSaveFuncInfoWithValue<string> ret = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                // Uses POST and, unlike RemoveScaleNoAndDaysAsync, sends the package as well as
                // the activation code.
                string url = $"{baseAddress + removeDaysEndpoint}"+$"?activationCode={activationCode}&package={package}";
                var response = await HttpHelpers.PostStreamAsync("", url, token);
                // No status check is made. Any response whose body deserializes sets ret.value and
                // reports success whatever its status code. A null response makes the Content
                // access throw, which the catch records as an error.
                ret.value = Json.FromJson<ApiWrapperResponseEntity<string>>(await response.Content.ReadAsStringAsync()).Message;
                reporter.ReportSuccess();

            }
            catch (Exception e1)
            {
                ret.AddError(e1.Message);
            }
            return ret;
        }
    }
}
