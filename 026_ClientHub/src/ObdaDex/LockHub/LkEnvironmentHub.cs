/*
 * Acts as a SignalR client for lock information, activation codes and serial numbers, built on the
 * retrying hub connection in RetriableHubConnection. Each call first merges the result of
 * CheckConnectionAsync into its own result and stops there if that reports an error. It then
 * invokes the hub method of the same name and merges the reply's errors, and any value, into the
 * returned object. Apart from ShakingHandAsync, failures are logged with Serilog and recorded in
 * the result rather than thrown, so callers must inspect HasError. ShakingHandAsync instead
 * returns a bool probe result, keeps expected errors out of the log and always waits five seconds
 * before it returns.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Accounting.Lock;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.Entities.Interfaces;
using PacketParser.LkService;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub.ObdaDex.LockHub
{
    public class LkEnvironmentHub : RetriableHubConnection, ILkEnvironmentSignalR
    {
        #region Property
        public string ContextGuid { get; set; }
        #endregion Property

        #region C O N S T R U C T O R
        public LkEnvironmentHub(string contextGuid, string endPointUrl, ILogger logger)
            : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        #endregion C O N S T R U C T O R

        /// <summary>
        /// This override does no extra setup and completes at once.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            return Task.CompletedTask;
        }

        #region Methods
        public async Task<ReturnedSaveFuncInfoWithValue<WebLkInfo>> GetLkInfoAsync(CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<WebLkInfo> res = new ReturnedSaveFuncInfoWithValue<WebLkInfo>();
            try
            {
                // The 30-second limit applies only to this call: linked with the caller's token
                // below, whichever fires first cancels the invocation, e.g. a caller cancelling at
                // 5 s ends it at 5 s, otherwise it ends at 30 s.
                CancellationToken timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;

                // If the connection check carries an error, the hub is not called and that error
                // is what the caller gets back.
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;

                #region Call
                ReturnedSaveFuncInfoWithValue<WebLkInfo> retried = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<WebLkInfo>>("GetLkInfoAsync", token,
                    CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token);

                res.AddReturnedValue(retried);
                // On a failed reply, res already holds the copied errors and returns without the
                // reply's value.
                if (retried.HasError) return res;

                res.value = retried.value;
                #endregion Call
            }
            catch (OperationCanceledException)
            {
                // Cancellation from either token lands here and is recorded as a cancelled-token
                // error rather than thrown; the other methods have no such catch, so there a
                // cancellation reaches the general handler and is logged.
                res.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken", "GetLkInfoAsync");
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e, "");
            }
            finally
            {
            }

            return res;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<long>> GetLkSerialAsync(CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<long> res = new ReturnedSaveFuncInfoWithValue<long>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;

                // The caller's token is sent as a hub argument, while the invocation itself gets
                // default, so no local timeout or cancellation stops this call.
                ReturnedSaveFuncInfoWithValue<long> retried = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<long>>("GetLkSerialAsync", token, default(CancellationToken));

                res.AddReturnedValue(retried);
                if (retried.HasError) return res;

                // The value is copied only after the error check, so a failed reply never
                // overwrites res.value.
                res.value = retried.value;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e, "");
            }
            finally
            {
            }

            return res;
        }

        public async Task<ReturnedSaveFuncInfo> SetLkInfoAsync(WebLkInfo lk, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;

                // The hub's ReturnedSaveFuncInfo is merged into res, so any server-side error
                // reaches the caller through HasError.
                res.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>("SetLkInfoAsync", lk, token, default(CancellationToken)));

                res.AddReturnedValue(res);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e, "");
            }
            finally
            {
            }

            return res;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<LockInformation>> GetLockInformationAsync(Package package, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<LockInformation> res = new ReturnedSaveFuncInfoWithValue<LockInformation>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;

                // SignalR binds hub arguments by position, so the order package then token must
                // match the server method's parameters.
                ReturnedSaveFuncInfoWithValue<LockInformation> retried = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<LockInformation>>("GetLockInformationAsync", package, token, default(CancellationToken));

                res.AddReturnedValue(retried);
                if (retried.HasError) return res;

                res.value = retried.value;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e, "");
            }
            finally
            {
            }

            return res;
        }
        public async Task<ReturnedSaveFuncInfo> CleanActivationCodesAsync(Package package, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;

                res.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>("CleanActivationCodesAsync", package, token, default(CancellationToken)));

                res.AddReturnedValue(res);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e, "");
            }
            finally
            {
            }

            return res;
        }

        public async Task<ReturnedSaveFuncInfo> SetLockInformationAsync(LockInformation lk, Package package, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;

                // The lock information, package and token are sent positionally; reordering them
                // here would change which server parameter receives each one.
                res.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>("SetLockInformationAsync", lk, package, token, default(CancellationToken)));

                res.AddReturnedValue(res);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e, "");
            }
            finally
            {
            }

            return res;
        }

        public async Task<ReturnedSaveFuncInfo> SetLkSerialAsync(long value, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;

                res.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>("SetLkSerialAsync", value, token, default(CancellationToken)));

                res.AddReturnedValue(res);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e, "");
            }
            finally
            {
            }

            return res;
        }
        public async Task<ReturnedSaveFuncInfo> SetSerialNumberAsync(long value, Package package, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;

                res.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>("SetSerialNumberAsync", value, package, token, default(CancellationToken)));

                res.AddReturnedValue(res);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e, "");
            }
            finally
            {
            }

            return res;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<bool>> ShakingHandAsync(CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<bool> res = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync());
                if (res.HasError) return res;

                // Checked after the connection check, so a cancelled caller or a disposed hub gets
                // false without invoking the hub.
                if (token.IsCancellationRequested || IsDisposed)
                {
                    res.value = false;
                    return res;
                }

                // Any reply other than true falls through to the end with res.value not set to
                // true.
                if (await Connection.InvokeAsync<bool>("ShakingHandAsync"))
                {
                    res.value = true;
                    return res;
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (System.Net.Sockets.SocketException)
            {
                // A socket error during cancellation or disposal returns false; otherwise it is
                // swallowed without logging and res records no error.
                if (token.IsCancellationRequested || IsDisposed)
                {
                    res.value = false;
                    return res;
                }
            }
            catch (Exception e)
            {
                // As with socket errors, any failure that coincides with cancellation or disposal
                // is treated as a plain false result.
                if (token.IsCancellationRequested || IsDisposed)
                {
                    res.value = false;
                    return res;
                }
                // The inactive-connection message is matched case-insensitively and not logged, so
                // probing a connection that is down stays out of the log; every other error is
                // logged but not added to res.
                if (!e.Message.ToLower().Contains("method cannot be called if the connection is not active".ToLower()))
                {
                    Log.Error(e, "");
                }
            }
            finally
            {
                // Runs on every path, including the early returns, so each probe takes at least
                // five seconds and back-to-back calls are spaced accordingly.
                await Task.Delay(5000);
            }

            return res;
        }
        #endregion Methods
    }
}
