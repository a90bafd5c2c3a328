/*
 * Wraps remote hub calls that read and store software serials and activation codes for the
 * accounting and attendance packages. Each method takes the same steps. It starts a 30-second
 * timer, runs CheckConnectionAsync and returns early if the merged result has an error. It then
 * invokes the named server method with a token linked to both the caller's token and the timer,
 * and copies the server's value into the result. Ordinary exceptions are logged through
 * WebErrorLog and stored in the result. The two Get methods rethrow cancellation, while the three
 * Set methods record it in the result.
 */
using System;
using PacketParser.Entities;
using Microsoft.AspNetCore.SignalR.Client;
using Serilog;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Accounting.Lock;
using PacketParser.DepartmentApiModel;
using System.Collections.Generic;
using PacketParser.LkService;

namespace ClientHub.ObdaDex.LockHub
{
    public class SoftwareSerialManagerHub : RetriableHubConnection, ISoftwareSerialManagerSignalR
    {
        public string ContextGuid { get; set; }
        #region Construction
        public SoftwareSerialManagerHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        #endregion
        #region Initializations
        /// <summary>
        /// Returns an already completed task, since this hub registers no server-to-client
        /// handlers.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            return Task.CompletedTask;
        }
        #endregion
        #region ServiceInformation
        /// <summary>
        /// Builds a new ServiceInfo on every read, using the same fixed label as LkServerHub.
        /// </summary>
        public override ServiceInfo ServiceInformation { get { return new ServiceInfo("قفل"); } }
        #endregion
        #region GetSoftwareSerial_AccountingAsync
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetSoftwareSerial_AccountingAsync(string version, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();
            // Only exceptions other than cancellation are caught below, so a caller's cancellation
            // and a 30-second timeout both reach the caller as OperationCanceledException.
            try
            {
                // The 30 seconds are counted from here, before the connection check, not from the
                // start of the invoke.
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30.0)).Token;
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError) return res;
                // The server matches the hub method name by string, so it must stay exactly as
                // written even though it differs from this method's name. The linked token cancels
                // the call when the caller cancels or 30 seconds pass.
                var response = await Connection.InvokeAsync<WebResponseModel<string>>("GetSoftwareSerialAccountingAsync", version, token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(response, ""); if (res.HasError) return res;
                res.value = response.Value;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                res.AddReturnedValue(exception);
            }
            return res;
        }
        #endregion
        #region GetSoftwareSerial_HozorAsync
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetSoftwareSerial_HozorAsync(string version, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();
            // As in the accounting variant, cancellation and timeout are not caught here and
            // propagate to the caller.
            try
            {
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30.0)).Token;
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError) return res;
                // Unlike the accounting variant, this server method name keeps the underscore.
                var response = await Connection.InvokeAsync<WebResponseModel<string>>("GetSoftwareSerial_HozorAsync", version, token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(response, ""); if (res.HasError) return res;
                res.value = response.Value;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                res.AddReturnedValue(exception);
            }
            return res;
        }
        #endregion
        #region SetSoftwareSerial_HozorAsync
        public async Task<ReturnedSaveFuncInfo> SetSoftwareSerial_HozorAsync(string value, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            // Cancellation and timeout are recorded in the result with empty messages instead of
            // being rethrown.
            try
            {
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30.0)).Token;
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError) return res;
                // The server returns a ReturnedSaveFuncInfo directly rather than a
                // WebResponseModel, so there is no value to copy. Its outcome is merged into res
                // and returned as is.
                var response = await Connection.InvokeAsync<ReturnedSaveFuncInfo>("SetSoftwareSerialHozorAsync", value, token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(response);
            }
            catch (OperationCanceledException) { res.AddErrorTokenIsCancelled("", ""); }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                res.AddReturnedValue(exception);
            }
            return res;
        }
        #endregion

        /// <summary>
        /// Sends the serial, activation code and package list in one invoke and returns the
        /// AccountingPackageClass taken from the server's response.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<AccountingPackageClass>> SetAccountingSoftwareSerial(string softwareSerial, string activationCode, List<PackageContainer> packages, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<AccountingPackageClass>();
            // Unlike the Get methods, a cancellation or a timeout becomes an error in the result
            // here.
            try
            {
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30.0)).Token;
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError) return res;
                var response =
                    await Connection.InvokeAsync<WebResponseModel<AccountingPackageClass>>
                            ("SetAccountingSoftwareSerial", softwareSerial, activationCode, packages, token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token)
                        .ConfigureAwait(false);
                // The early return leaves value unset whenever the server's response carries an
                // error.
                res.AddReturnedValue(response, "");
                if (res.HasError) return res;
                res.value = response.Value;
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled("token is Cancelled!");
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                res.AddReturnedValue(exception);
            }
            return res;
        }

        /// <summary>
        /// Follows the same flow as SetAccountingSoftwareSerial, but without a package list, and
        /// returns an AttendancePackageClass.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<AttendancePackageClass>> SetAttendanceSoftwareSerialAsync(string softwareSerial, string activationCode, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<AttendancePackageClass>();
            try
            {
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30.0)).Token;
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError) return res;
                var response =
                    await Connection.InvokeAsync<WebResponseModel<AttendancePackageClass>>
                            ("SetAttendanceSoftwareSerialAsync", softwareSerial, activationCode, token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token)
                        .ConfigureAwait(false);
                res.AddReturnedValue(response, "");
                if (res.HasError) return res;
                res.value = response.Value;
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled("token is Cancelled!");
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
                res.AddReturnedValue(exception);
            }
            return res;
        }
    }
}
