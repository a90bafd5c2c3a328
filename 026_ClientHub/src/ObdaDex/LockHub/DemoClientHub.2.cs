/*
 * Calls a remote lock check through a SignalR hub connection inherited from
 * RetriableHubConnection. Instead of throwing, it wraps the server's answer, the timing and any
 * failure in a ReturnedSaveFuncInfoWithValue result. The constructor only stores the context GUID,
 * and InitializeConnectionAsync does no setup. CheckLockAsync first verifies the connection, then
 * invokes the hub method of the same name under a 60-second limit.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Lock;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub.ObdaDex.LockHub
{
    public class DemoClientHub : RetriableHubConnection, IDemoSignalR
    {
        public string ContextGuid { get; set; }
        public override ServiceInfo ServiceInformation => new ServiceInfo("قفل");
        public DemoClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        public override Task InitializeConnectionAsync()
        {
            return Task.CompletedTask;
        }
        public async Task<ReturnedSaveFuncInfoWithValue<string>> CheckLockAsync(string version, Package package, bool ignoreHttpExceptions, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();
            using (JaegerMonitor monitor = new JaegerMonitor(nameof(CheckLockAsync)))
            {
                Stopwatch sw = default;
                try
                {
                    sw = Stopwatch.StartNew();
                    WebErrorLog.Instance.Information($"CheckLockAsync started! token.Iscancelled:{token.IsCancellationRequested}/version:{version}/Package:{package}/ignoreHttpExceptions:{ignoreHttpExceptions}");
                    // The linked token fires when the caller cancels or when 60 seconds pass, so
                    // the hub call below is cut off even if the caller never cancels.
                    CancellationToken timeOutToken = CancellationTokenSource.CreateLinkedTokenSource(token,new CancellationTokenSource(TimeSpan.FromSeconds(60)).Token).Token;
                    res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                    // If the connection check failed, the hub is never called, but the finally
                    // block still logs the error result.
                    if (res.HasError)
                    {
                        return res;
                    }
                    // The timeout token is this invocation's cancellation token, so an expired
                    // limit surfaces as the OperationCanceledException handled below.
                    WebResponseModel<string> result = await HubConnectionExtensions.InvokeAsync<WebResponseModel<string>>(Connection, nameof(CheckLockAsync), version, package, ignoreHttpExceptions, token, timeOutToken).ConfigureAwait(false);
                    WebErrorLog.Instance.Information($"CheckLockAsync hub connection method has beeen invoked. result:{result.ToStringJson()} time:{sw.ElapsedMilliseconds}(ms)");
                    // The whole response is added to the result before its Value is copied into
                    // res.value.
                    res.AddReturnedValue(result);
                    res.value = result.Value;
                }
                catch (OperationCanceledException)
                {
                    // Both a timeout and caller cancellation land here, and the logged token state
                    // tells them apart: false points to the 60-second limit.
                    res.AddErrorTokenIsCancelled();
                    WebErrorLog.Instance.Information($"CheckLockAsync exception-OperationCanceledException. inputTokenHasBeenCanceled:{token.IsCancellationRequested} time:{sw.ElapsedMilliseconds}(ms)");
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, $"time:{sw.ElapsedMilliseconds}(ms)");
                    // Any other failure is folded into the result rather than rethrown.
                    res.AddReturnedValue(ex);
                }
                finally
                {
                    WebErrorLog.Instance.Information($"CheckLockAsync finished. inputTokenHasBeenCanceled:{token.IsCancellationRequested}//"
                    +$" result:{res.ToStringJson()} \r\n"
                    +$"time:{sw.ElapsedMilliseconds}(ms)");
                }
                return res;
            }
        }
    }
}
