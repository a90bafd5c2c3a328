/*
 * Wraps a SignalR hub connection with client calls that read and write activation and licensing
 * data on a remote hub. The calls are keyed by a Package, by serials or by an activation code.
 * Every public method follows the same steps: check the connection through the inherited
 * CheckConnectionAsync, then invoke the hub method of the same name under a 30-second timeout
 * linked to the caller's token, then fold the outcome into a ReturnedSaveFuncInfo result.
 * Exceptions raised inside these steps are not rethrown: a cancellation becomes a cancelled-token
 * error, and any other exception is logged through WebErrorLog and added to the result. Methods
 * that return data copy WebResponseModel.Value into the result's value field, so callers test
 * HasError on the returned object instead of catching.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Accounting.Lock;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub.ObdaDex
{
    /// <summary>
    /// Connection and CheckConnectionAsync are inherited from RetriableHubConnection, which
    /// receives the endpoint URL and logger from the constructor below; this class adds only the
    /// hub method calls that ICheckActivationSignalR requires.
    /// </summary>
    public class CheckActivationHub : RetriableHubConnection, ICheckActivationSignalR
    {
        /// <summary>
        /// Set by the constructor and publicly settable; none of the invocations below include it
        /// among the values sent to the hub.
        /// </summary>
        public string ContextGuid { get; set; }
        /// <summary>
        /// A new ServiceInfo is built on every read of this property, from a fixed name string.
        /// </summary>
        public override ServiceInfo ServiceInformation => new ServiceInfo("قفل");
        public CheckActivationHub(string contextGuid, string endPointUrl, Serilog.ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Nothing is registered on the connection here, so this client only calls hub methods and
        /// has no handlers for messages pushed by the server.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Sends the package to the hub and merges the hub's own ReturnedSaveFuncInfo into the
        /// local result; no value is extracted.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckLKWithWebServiceAsync(Package package, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // The 30-second timer starts here, before the connection check, so time spent
                // connecting counts against it. For example, if CheckConnectionAsync takes 12
                // seconds, the hub call has about 18 seconds left before the linked token cancels
                // it.
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;
                // Only the caller's token reaches the connection check, so the 30-second timer
                // cannot cut the check short; an error from the check is added to res.
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                // Returning here keeps the hub call from running after the check reported an
                // error, and the caller sees only the connection error.
                if (res.HasError)
                {
                    return res;
                }
                // The linked source is cancelled when either the caller's token or the 30-second
                // timer fires. It is the last argument, the one InvokeAsync uses for cancellation,
                // while the caller's token placed before it is sent to the hub as an ordinary
                // argument.
                res.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>(nameof(CheckLKWithWebServiceAsync), package, token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                // Caller cancellation and the 30-second timeout both surface as
                // OperationCanceledException (TaskCanceledException derives from it), so the
                // result records the same cancelled-token error for either.
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                // Any other failure, such as a HubException from the server or a dropped
                // connection, is logged first and then recorded in res instead of propagating.
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            // Reached on success and after either catch, so the task completes normally and the
            // outcome travels in res.
            return res;
        }

        /// <summary>
        /// SignalR binds hub arguments by position, so the order value, package, token must match
        /// the server method's parameter order.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetActivationCodeAsync(string value, Package package, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError)
                {
                    return res;
                }
                res.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>(nameof(SetActivationCodeAsync), value, package, token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Two HasError tests guard the value: one after the connection check and one after the hub
        /// response is merged. res.value is assigned only when both pass.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationCodeAsync(Package package, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;
                ((ReturnedSaveFuncInfoWithValue<string>)res).AddReturnedValue(
                    await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError)
                {
                    return res;
                }
                // The hub answers with a WebResponseModel<string> instead of a
                // ReturnedSaveFuncInfo; the response is handed to AddReturnedValue and
                // res.HasError is tested next.
                var result = await Connection.InvokeAsync<WebResponseModel<string>>(nameof(GetActivationCodeAsync), package, token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(result);
                if (res.HasError)
                {
                    return res;
                }
                // Reached only when neither step recorded an error, so a successful result carries
                // the hub's Value.
                res.value = result.Value;
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Sends only the activation code, with no package. Unlike the getters, there is no
        /// HasError test between merging the response and copying its Value, so the result can hold
        /// both an error and whatever Value the server sent. A null response ends in the general
        /// catch below.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<string>> RemoveScaleNoAndDaysAsync(string activationCode, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;
                ((ReturnedSaveFuncInfoWithValue<string>)res).AddReturnedValue(
                    await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError)
                {
                    return res;
                }
                // Argument order is activation code, then the caller's token, with the linked
                // timeout token last for cancellation.
                var result = await Connection.InvokeAsync<WebResponseModel<string>>(nameof(RemoveScaleNoAndDaysAsync), activationCode, token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(result);
                res.value = result.Value;
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Follows the same steps as RemoveScaleNoAndDaysAsync but also sends the package after the
        /// activation code; Value is again copied without a second HasError test.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<string>> SetRemoveDaysAsync(string activationCode, Package package, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;
                ((ReturnedSaveFuncInfoWithValue<string>)res).AddReturnedValue(
                    await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError)
                {
                    return res;
                }
                // The activation code comes first and the package second, matching the positional
                // binding of the server method.
                var result = await Connection.InvokeAsync<WebResponseModel<string>>(nameof(SetRemoveDaysAsync), activationCode, package, token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(result);
                res.value = result.Value;
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// The package comes before the value here, the reverse of SetActivationCodeAsync; each
        /// call follows its own server method's parameter order.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetClientSetAsync(Package package, string value, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError)
                {
                    return res;
                }
                // The hub's ReturnedSaveFuncInfo is merged whole, so errors reported by the server
                // appear in res alongside any local ones.
                res.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>(nameof(SetClientSetAsync), package, value, token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Sends version, package, a long value and isDemo, then the caller's token. The linked
        /// timeout token stays last, so a new hub parameter must be inserted before the caller's
        /// token to keep the cancellation token in that position.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetLkSerialAsync(string version, Package package, long value, bool isDemo, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError)
                {
                    return res;
                }
                res.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>(nameof(SetLkSerialAsync), version, package, value, isDemo, token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Same steps and argument order as SetClientSetAsync: package, then value, then the
        /// caller's token.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetHoghoghActivationCodeAsync(Package package, string value, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError)
                {
                    return res;
                }
                res.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>(nameof(SetHoghoghActivationCodeAsync), package, value, token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Sends the DateTime before the package and returns only the merged status, not a value.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetActivateDateAsync(DateTime value, Package package, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError)
                {
                    return res;
                }
                // The hub method name is a string literal that differs from this method's name, so
                // renaming this method does not change what is invoked; nameof here would send
                // "SetActivateDateAsync" instead.
                res.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>("SetActivaDateAsync", value, package, token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// DateTime is a value type, so on error paths res.value is never assigned and cannot
        /// signal failure by null; callers must test HasError before using the date.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<DateTime>> GetActiveDateAsync(Package package, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<DateTime> res = new ReturnedSaveFuncInfoWithValue<DateTime>();
            try
            {
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;
                ((ReturnedSaveFuncInfoWithValue<DateTime>)res).AddReturnedValue(
                    await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError)
                {
                    return res;
                }
                // Expects WebResponseModel<DateTime>; the hub's reply must deserialize to that
                // shape or the exception ends in the general catch.
                var result = await Connection.InvokeAsync<WebResponseModel<DateTime>>(nameof(GetActiveDateAsync), package, token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(result);
                if (res.HasError)
                {
                    return res;
                }
                res.value = result.Value;
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Identifies the installation by software serial, hardware serial and activation code
        /// rather than by a package; the hub returns a Level_Accounting wrapped in
        /// WebResponseModel.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<Level_Accounting>> GetApplicationTypeAsync(string softwareSerial, string hardwareSerial, string activationCode, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<Level_Accounting> res = new ReturnedSaveFuncInfoWithValue<Level_Accounting>();
            try
            {
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;
                ((ReturnedSaveFuncInfoWithValue<Level_Accounting>)res).AddReturnedValue(
                    await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError)
                {
                    return res;
                }
                // Three string arguments are sent in the order softwareSerial, hardwareSerial,
                // activationCode, and swapping two of them would still compile, so their order
                // must be kept in step with the server.
                var result = await Connection.InvokeAsync<WebResponseModel<Level_Accounting>>(nameof(GetApplicationTypeAsync), softwareSerial, hardwareSerial, activationCode, token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(result);
                if (res.HasError)
                {
                    return res;
                }
                res.value = result.Value;
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Takes the same three serial arguments as GetApplicationTypeAsync plus isDemo, sent right
        /// after the activation code, and returns a LevelHozor.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<LevelHozor>> GetHozorTypeAsync(string softwareSerial, string hardwareSerial, string activationCode, bool isDemo, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<LevelHozor> res = new ReturnedSaveFuncInfoWithValue<LevelHozor>();
            try
            {
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;
                ((ReturnedSaveFuncInfoWithValue<LevelHozor>)res).AddReturnedValue(
                    await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError)
                {
                    return res;
                }
                // isDemo sits between activationCode and the caller's token in the hub arguments;
                // the linked timeout token remains the cancellation token.
                var result = await Connection.InvokeAsync<WebResponseModel<LevelHozor>>(nameof(GetHozorTypeAsync), softwareSerial, hardwareSerial, activationCode, isDemo, token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(result);
                if (res.HasError)
                {
                    return res;
                }
                res.value = result.Value;
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Reads a string for the package; on any error res.value is left unassigned, and HasError
        /// is the only reliable signal.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetClientSetAsync(Package package, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;
                ((ReturnedSaveFuncInfoWithValue<string>)res).AddReturnedValue(
                    await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError)
                {
                    return res;
                }
                var result = await Connection.InvokeAsync<WebResponseModel<string>>(nameof(GetClientSetAsync), package, token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(result);
                if (res.HasError)
                {
                    return res;
                }
                res.value = result.Value;
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// The result is a short, so a zero with HasError false means the hub itself returned zero;
        /// on error paths res.value is never assigned.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<short>> GetNumberOfDaysAsync(Package package, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<short> res = new ReturnedSaveFuncInfoWithValue<short>();
            try
            {
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;
                ((ReturnedSaveFuncInfoWithValue<short>)res).AddReturnedValue(
                    await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError)
                {
                    return res;
                }
                // The response type must be WebResponseModel<short>, so a server value outside the
                // short range fails during deserialization and is caught as a general exception.
                var result = await Connection.InvokeAsync<WebResponseModel<short>>(nameof(GetNumberOfDaysAsync), package, token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(result);
                if (res.HasError)
                {
                    return res;
                }
                res.value = result.Value;
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Takes no package, serial or code: the hub receives only the caller's token as an
        /// argument.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<string>> GetScaleNoAsync(CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;
                ((ReturnedSaveFuncInfoWithValue<string>)res).AddReturnedValue(
                    await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError)
                {
                    return res;
                }
                // Here the caller's token is the single hub argument and the linked token is the
                // cancellation token, so both the caller and the 30-second timer can end the wait.
                var result = await Connection.InvokeAsync<WebResponseModel<string>>(nameof(GetScaleNoAsync), token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(result);
                if (res.HasError)
                {
                    return res;
                }
                res.value = result.Value;
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }

    }
}
