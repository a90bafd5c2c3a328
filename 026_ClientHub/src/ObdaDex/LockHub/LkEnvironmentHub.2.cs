/*
 * Client-side wrapper over a SignalR hub connection, inherited from RetriableHubConnection, that
 * forwards lock reads and writes to remote hub methods named after each C# method. Each call
 * follows the same path: start a timeout clock, ask the base class to check the connection, stop
 * early if that check reported an error, then invoke the hub method with a token linked to both
 * the caller's token and the timeout. Failures are folded into a result object rather than thrown.
 * The getters copy the server's Value only when its response merges without error.
 * ShakingHandAsync is a connection probe that yields a bool and always waits five seconds before
 * it returns.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.LkService;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities.Department;
using Serilog;
using PacketParser.Connection.LowLevel.Accounting.Lock;
using Microsoft.AspNetCore.SignalR.Client;

namespace ClientHub.ObdaDex.LockHub
{
    public class LkEnvironmentHub : RetriableHubConnection, ILkEnvironmentSignalR
    {
        /// <summary>
        /// Held for callers; no method shown here reads it or sends it to the hub.
        /// </summary>
        public string ContextGuid { get; set; }
        /// <summary>
        /// Builds a new ServiceInfo with a fixed label on every read, so callers should not rely on
        /// getting the same instance twice.
        /// </summary>
        public override ServiceInfo ServiceInformation { get => new ServiceInfo("قفل"); }
        public LkEnvironmentHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Nothing to set up for this hub: no server-to-client handlers are registered, and the
        /// task is already complete.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            return Task.CompletedTask;
        }


        /// <summary>
        /// Reads the lock info from the hub. This is the only call with a 60-second limit; the
        /// others use 30 seconds.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<WebLkInfo>> GetLkInfoAsync(CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<WebLkInfo> res = new ReturnedSaveFuncInfoWithValue<WebLkInfo>();
            try
            {
                // The timeout starts counting here, before the connection check, so time spent in
                // CheckConnectionAsync comes out of the same budget.
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(60)).Token;

                // Merges the connection check into res, so a failed check appears as this call's
                // error.
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));

                if (res.HasError)
                    return res;

                // The hub method name comes from nameof, so renaming this C# method changes the
                // name sent over the wire, and it must still match the server. The linked token
                // cancels the invoke when either the caller cancels or the timeout fires.
                WebResponseModel<WebLkInfo> result = await Connection.InvokeAsync<WebResponseModel<WebLkInfo>>(nameof(GetLkInfoAsync), token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                // Merges the server's response status into res. If it carries an error, Value is
                // left unset on the result.
                res.AddReturnedValue(result, "");

                if (res.HasError)
                    return res;

                res.value = result.Value;
            }
            catch (OperationCanceledException)
            {
                // Catches TaskCanceledException too, so a call that hits the timeout is reported
                // with the same "token is Cancelled!" error as a caller cancellation.
                res.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");
            }
            catch (Exception ex)
            {
                // Unexpected failures are logged first and then added to the result, so the caller
                // still gets a result rather than an exception.
                WebErrorLog.Instance.StartLog(ex, "");
                res.AddReturnedValue(ex, "");
            }
            return res;
        }


        /// <summary>
        /// Same flow as GetLkInfoAsync, but returns a long and has a 30-second limit. For example,
        /// if the connection check takes 25 seconds, only 5 seconds remain for the invoke before it
        /// is cancelled.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<long>> GetLkSerialAsync(CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<long> res = new ReturnedSaveFuncInfoWithValue<long>();
            try
            {
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;

                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));

                if (res.HasError)
                    return res;

                WebResponseModel<long> result = await Connection.InvokeAsync<WebResponseModel<long>>(nameof(GetLkSerialAsync), token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(result, "");

                if (res.HasError)
                    return res;

                res.value = result.Value;
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
                res.AddReturnedValue(ex, "");
            }
            return res;
        }



        /// <summary>
        /// Sends the lock info to the hub. The caller sees only the connection-check outcome, a
        /// cancellation or a caught exception folded into res.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetLkInfoAsync(WebLkInfo lk, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;

                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));

                if (res.HasError)
                    return res;

                // The ReturnedSaveFuncInfo returned by the server is not assigned to anything
                // here.
                await Connection.InvokeAsync<ReturnedSaveFuncInfo>(nameof(SetLkInfoAsync), lk, token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(res);
            }
            catch (OperationCanceledException)
            {
                // The parameterless overload is used here, unlike the getters, which pass an
                // explicit message and key.
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
                res.AddReturnedValue(ex, "");
            }
            return res;
        }

        /// <summary>
        /// Asks the hub for the LockInformation of the given package. It keeps the getter pattern:
        /// the value is copied only after the response status merges cleanly.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<LockInformation>> GetLockInformationAsync(PacketParser.Entities.Package package, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<LockInformation> res = new ReturnedSaveFuncInfoWithValue<LockInformation>();
            try
            {
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;

                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));

                if (res.HasError)
                    return res;

                // The package is the only payload argument ahead of the linked cancellation token.
                WebResponseModel<LockInformation> result = await Connection.InvokeAsync<WebResponseModel<LockInformation>>(nameof(GetLockInformationAsync), package, token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(result, "");

                if (res.HasError)
                    return res;

                res.value = result.Value;
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
                res.AddReturnedValue(ex, "");
            }
            return res;
        }


        /// <summary>
        /// Asks the hub to clear the activation codes for the package, with the same check, invoke
        /// and catch sequence as the other setters.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CleanActivationCodesAsync(PacketParser.Entities.Package package, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;

                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));

                if (res.HasError)
                    return res;

                await Connection.InvokeAsync<ReturnedSaveFuncInfo>(nameof(CleanActivationCodesAsync), package, token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(res);
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
                res.AddReturnedValue(ex, "");
            }
            return res;
        }

        /// <summary>
        /// Sends both the lock information and the package in a single invoke. Their order in the
        /// argument list must match the server method's parameters.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetLockInformationAsync(LockInformation lk, PacketParser.Entities.Package package, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;

                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));

                if (res.HasError)
                    return res;

                await Connection.InvokeAsync<ReturnedSaveFuncInfo>(nameof(SetLockInformationAsync), lk, package, token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(res);
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
                res.AddReturnedValue(ex, "");
            }
            return res;
        }

        /// <summary>
        /// Sends a new serial value with no package, unlike SetSerialNumberAsync, which includes
        /// one.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetLkSerialAsync(long value, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;

                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));

                if (res.HasError)
                    return res;

                await Connection.InvokeAsync<ReturnedSaveFuncInfo>(nameof(SetLkSerialAsync), value, token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(res);
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
                res.AddReturnedValue(ex, "");
            }
            return res;
        }

        /// <summary>
        /// Sends a serial value together with the package it belongs to.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSerialNumberAsync(long value, PacketParser.Entities.Package package, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;

                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));

                if (res.HasError)
                    return res;

                await Connection.InvokeAsync<ReturnedSaveFuncInfo>(nameof(SetSerialNumberAsync), value, package, token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false);
                res.AddReturnedValue(res);
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
                res.AddReturnedValue(ex, "");
            }
            return res;
        }



        /// <summary>
        /// The result is true only when the connection check passes, the call is not cancelled or
        /// disposed, and the hub itself returns true. Every other path leaves value at its default
        /// of false.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<bool>> ShakingHandAsync(CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<bool> res = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {

                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;

                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));

                if (res.HasError)
                    return res;

                // Checked after the connection check, so a cancellation or dispose that happens
                // during the check returns false without calling the hub.
                if (token.IsCancellationRequested || IsDisposed)
                {
                    res.value = false;
                    return res;
                }

                // Sends no payload, only the linked token. If the hub returns false, control falls
                // through to the final return with value still false and no error set.
                if (await Connection.InvokeAsync<bool>(nameof(ShakingHandAsync), CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token).ConfigureAwait(false))
                {
                    res.value = true;
                    return res;
                }
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");
            }
            catch (System.Net.Sockets.SocketException)
            {
                if (token.IsCancellationRequested || IsDisposed)
                {
                    res.value = false;
                    return res;
                }
            }
            catch (Exception ex)
            {
                // During cancellation or disposal, a failure is treated as an expected shutdown
                // and returns false without logging.
                if (token.IsCancellationRequested || IsDisposed)
                {
                    res.value = false;
                    return res;
                }

                // Both strings are lower-cased, so the "connection is not active" text is matched
                // without regard to case. Those failures are not logged, while every other failure
                // is logged. None of them adds an error to res.
                if (!ex.Message.ToLower().Contains("Method cannot be called if the connection is not active".ToLower()))
                    WebErrorLog.Instance.StartLog(ex, "");

            }
            finally
            {
                // Runs on every exit path, including the early returns and cancellation. It is not
                // tied to the token, so every call takes at least five seconds, even after
                // cancellation.
                await Task.Delay(5000).ConfigureAwait(false);
            }
            return res;
        }
    }
}
