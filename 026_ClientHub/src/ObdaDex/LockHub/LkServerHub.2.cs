/*
 * Checks a lock client against a remote hub over the SignalR connection that
 * RetriableHubConnection supplies, sending a unique id and a package. CheckValidLkClientAsync
 * first runs CheckConnectionAsync and then invokes the server. It turns the server's response, a
 * cancellation or any other exception into a ReturnedSaveFuncInfoWithValue instead of throwing.
 */
using System;
using PacketParser.Entities;
using Microsoft.AspNetCore.SignalR.Client;
using Serilog;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.LkService;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Accounting.Lock;
using PacketParser.DepartmentApiModel;

namespace ClientHub.ObdaDex.LockHub
{
    public class LkServerHub : RetriableHubConnection, ILkServerTcpSignalR
    {
        public string ContextGuid { get; set; }
        #region Construction
        public LkServerHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        #endregion
        #region Initializations
        /// <summary>
        /// Nothing needs setting up, because this hub registers no handlers, so an already
        /// completed task is returned.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            return Task.CompletedTask;
        }
        #endregion
        #region ServiceInformation
        public override ServiceInfo ServiceInformation { get { return new ServiceInfo("قفل"); } }
        #endregion

        public async Task<ReturnedSaveFuncInfoWithValue<clsLkError>> CheckValidLkClientAsync(string uniqueId, Package package, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<clsLkError>();
            try
            {
                // The 30-second countdown starts here, before the connection check, so time spent
                // checking reduces what is left for the invoke.
                var timeOutToken = new CancellationTokenSource(TimeSpan.FromSeconds(30.0)).Token;
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError) return res;

                // The linked token fires when either the caller's token or the timer is cancelled,
                // so a timeout also lands in the OperationCanceledException branch.
                var response=
                    await Connection.InvokeAsync<WebResponseModel<clsLkError>>
                            ("CheckValidLkClientAsync", uniqueId, package, token, CancellationTokenSource.CreateLinkedTokenSource(token, timeOutToken).Token)
                        .ConfigureAwait(false);
                res.AddReturnedValue(response, ""); if (res.HasError) return res;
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
