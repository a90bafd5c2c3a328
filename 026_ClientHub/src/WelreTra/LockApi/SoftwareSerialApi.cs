/*
 * Calls a remote licence service to fetch and activate software serials for the accounting,
 * attendance and scale products. Each method builds a URL from baseAddress plus one endpoint
 * constant and sends a GET or POST through HttpHelpers. Most of them then take the Message of an
 * ApiWrapperResponseEntity body as the value on a success status, before calling
 * reporter.ReportSuccess. Exceptions are caught and their message is put on the returned result,
 * so callers read errors from the result instead of catching. Each call is wrapped in a
 * JaegerMonitor named after the method.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using System.Security;
using System.Net.Http;
using Newtonsoft.Json;

using PacketParser.BusinessLayer;
using PacketParser.Attendance.Entities;
using PacketParser.Connection.LowLevel;
using PacketParser;
using PacketParser.LkService;
using PacketParser.Entities;
using PacketParser.Connection.LowLevel.Accounting.Lock;

namespace ClientHub.WelreTra.LockApi
{
    public class SoftwareSerialApi : ISoftwareSerialService
    {

        /// <summary>
        /// URL prefix. Endpoint constants are appended with no separator, so a base ending in '/'
        /// gives base + 'api/v1/softwareserial/accounting'. The constructor always overwrites this
        /// value and falls back to the same default when passed null.
        /// </summary>
        private readonly string baseAddress = LockApiAddress.BaseAddress;

        private const string accountingEndpoint = "api/v1/softwareserial/accounting";
        private const string attendanceEndpoint = "api/v1/softwareserial/attendance";
        private const string scaleEndpoint = "api/v1/softwareserial/scale";

        /// <summary>
        /// Told after each successful response. The constructor does not check it for null.
        /// </summary>
        private readonly ISuccessReporter reporter;

        public SoftwareSerialApi(string baseAddress, ISuccessReporter reporter)
        {
            this.baseAddress = baseAddress ?? LockApiAddress.BaseAddress;
            this.reporter = reporter;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetSoftwareSerial_AccountingAsync(string version, CancellationToken token)
        {
            using JaegerMonitor jm = new(nameof(GetSoftwareSerial_AccountingAsync));

            ReturnedSaveFuncInfoWithValue<string> ret = new();
            try
            {

                // The version goes into the query string as given. res is passed to
                // AddReturnedValue before any status check, so a failed request still reaches ret.
                var res = await HttpHelpers.GetStreamAsync($"{baseAddress}{accountingEndpoint}?version={version}",new HttpClient(), null, token);
                ret.AddReturnedValue(res);

                // The null-conditional chain skips parsing when res, its response or a success
                // status is missing. In that case ret.value stays unset and no error is added
                // here.
                if (res?.value?.IsSuccessStatusCode == true)
                {
                    // Only the Message field of the wrapper is kept, which for this call is the
                    // serial as a string.
                    ret.value = Json.FromJson<ApiWrapperResponseEntity<string>>(await res.value.Content.ReadAsStringAsync())
                        .Message;
                    reporter.ReportSuccess();
                }
            }
            catch (Exception ex)
            {
                return ret.AddError(ex.Message);
            }
            return ret;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<AccountingPackageClass>> SetAccountingSoftwareSerial(string softwareSerial, string activationCode, List<PackageContainer> packages, CancellationToken token)
        {
            using JaegerMonitor jm = new(nameof(SetAccountingSoftwareSerial));

            ReturnedSaveFuncInfoWithValue<AccountingPackageClass> ret = new();
            try
            {
                // Serial and activation code become path segments; for example, serial S1 and code
                // A9 give {base}api/v1/softwareserial/accounting/S1/A9.
                string baseUri = $"{baseAddress}{accountingEndpoint}/{softwareSerial}/{activationCode}";

                // The package list is sent as the request body. This helper returns the response
                // itself, with no wrapper to record.
                var result = await HttpHelpers.PostStreamAsync(packages, baseUri, token);
                // A non-success status adds no error, so the caller gets an empty value rather
                // than a failure message.
                if (result.IsSuccessStatusCode)
                {
                    ret.value = Json
                        .FromJson<ApiWrapperResponseEntity<AccountingPackageClass>>(await result.Content.ReadAsStringAsync())
                        .Message;
                    reporter.ReportSuccess();
                }
            }
            catch (Exception ex)
            {
                return ret.AddError(ex.Message);
            }
            return ret;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetSoftwareSerial_HozorAsync(string version, CancellationToken token)
        {
            using JaegerMonitor jm = new(nameof(GetSoftwareSerial_HozorAsync));

            ReturnedSaveFuncInfoWithValue<string> ret = new();
            try
            {
                // Same flow as the accounting read, but against the attendance endpoint.
                var res = await HttpHelpers.GetStreamAsync($"{baseAddress}{attendanceEndpoint}?version={version}",new HttpClient(), null, token);
                ret.AddReturnedValue(res);
                if (res?.value?.IsSuccessStatusCode == true)
                {
                    ret.value = Json.FromJson<ApiWrapperResponseEntity<string>>(await res.value.Content.ReadAsStringAsync())
                        .Message;
                    reporter.ReportSuccess();
                }
            }
            catch (Exception ex)
            {
                return ret.AddError(ex.Message);
            }
            return ret;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<AttendancePackageClass>> SetAttendanceSoftwareSerialAsync(string softwareSerial, string activationCode, CancellationToken token)
        {
            using JaegerMonitor jm = new(nameof(SetAttendanceSoftwareSerialAsync));

            ReturnedSaveFuncInfoWithValue<AttendancePackageClass> ret = new();
            var baseUri = $"{baseAddress}{attendanceEndpoint}/{softwareSerial}/{activationCode}";
            try
            {
                // Activation here is a GET with serial and code in the path, unlike the accounting
                // activation, which POSTs a package list.
                var res = await HttpHelpers.GetStreamAsync(baseUri,new HttpClient(), null, token);
                ret.AddReturnedValue(res);
                if (res?.value?.IsSuccessStatusCode == true)
                {
                    ret.value = Json.FromJson<ApiWrapperResponseEntity<AttendancePackageClass>>(await res.value.Content.ReadAsStringAsync())
                        .Message;
                    reporter.ReportSuccess();
                }
            }
            catch (Exception ex)
            {
                return ret.AddError(ex.Message);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetSoftwareSerial_ScaleAsync(string version, CancellationToken token)
        {
            using JaegerMonitor jm = new(nameof(GetSoftwareSerial_ScaleAsync));
            ReturnedSaveFuncInfoWithValue<string> ret = new();
            try
            {
                // Scale has only this read; nothing in this class activates or stores a scale
                // serial.
                var res = await HttpHelpers.GetStreamAsync($"{baseAddress}{scaleEndpoint}?version={version}", new HttpClient(), null, token);
                ret.AddReturnedValue(res);
                if (res?.value?.IsSuccessStatusCode == true)
                {
                    ret.value = Json.FromJson<ApiWrapperResponseEntity<string>>(await res.value.Content.ReadAsStringAsync()).Message;
                    reporter.ReportSuccess();
                }
            }
            catch (Exception ex)
            {
                return ret.AddError(ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// Stores the accounting serial as given; an empty value clears it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSoftwareSerial_AccountingAsync(string value, CancellationToken token)
        {
            using JaegerMonitor jm = new(nameof(SetSoftwareSerial_AccountingAsync));
            ReturnedSaveFuncInfo ret = new();
            try
            {
                // Null and empty both become an empty value= parameter, and the rest is escaped,
                // so 'a b' is sent as value=a%20b. The body is an empty string, so the data
                // travels only in the query.
                var response = await HttpHelpers.PostStreamAsync("", $"{baseAddress}{accountingEndpoint}?value={Uri.EscapeDataString(value ?? "")}", token);
                // This method checks for a missing response and a failed status itself, and
                // returns the service's error body as the message.
                if (response == null)
                    return ret.AddError("No answer from the licence service.");
                if (!response.IsSuccessStatusCode)
                    return ret.AddError(await response.Content.ReadAsStringAsync());
                reporter.ReportSuccess();
            }
            catch (Exception ex)
            {
                return ret.AddError(ex.Message);
            }
            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> SetSoftwareSerial_HozorAsync(string softwareSerial,CancellationToken token)
        {
            using JaegerMonitor jm = new(nameof(SetSoftwareSerial_HozorAsync));

            ReturnedSaveFuncInfoWithValue<AttendancePackageClass> ret = new();
            try
            {
                // Uses the same attendance endpoint as activation, but with only the serial
                // segment. The parsed package lands in ret.value, though the declared return type
                // is ReturnedSaveFuncInfo.
                var res = await HttpHelpers.GetStreamAsync($"{baseAddress}{attendanceEndpoint}/{softwareSerial}", new HttpClient(), null, token);
                ret.AddReturnedValue(res);
                if (res?.value?.IsSuccessStatusCode == true)
                {
                    ret.value = Json.FromJson<ApiWrapperResponseEntity<AttendancePackageClass>>(await res.value.Content.ReadAsStringAsync())
                        .Message;
                    reporter.ReportSuccess();
                }
            }
            catch (Exception ex)
            {
                return ret.AddError(ex.Message);
            }
            return ret;
        }


    }
}
