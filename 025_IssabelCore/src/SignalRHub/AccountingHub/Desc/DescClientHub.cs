/*
 * Client-facing relay for Desc lists. A request records the calling connection in a static proxy
 * for its operation, stores this hub as Server and forwards the arguments to DescAccountingHub's
 * shared instance. The results arrive through GetAllResponse or GetAllWithSectionResponse and are
 * sent to the stored proxy under "OnGetAllItems" or "OnGetAllWithSectionItems", which differ from
 * the request method names. Because the proxies are static, each operation serves one requester at
 * a time across all connections.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace IssabelCore.SignalRHub.AccountingHub.Desc
{
    public class DescClientHub : Hub
    {
        private static IHubCallerClients _clients;
        /// <summary>
        /// Last connection to call GetAllAsync; overwritten by each new call, so a reply goes to
        /// whoever asked most recently.
        /// </summary>
        private static IClientProxy _getAllCaller;
        /// <summary>
        /// Same rule for GetAllWithSectionAsync, kept apart so the two kinds of request do not
        /// overwrite each other's requester.
        /// </summary>
        private static IClientProxy _getAllWithSectionCaller;
        private static DescClientHub _server;
        public static DescClientHub Server => _server;
        /// <summary>
        /// Runs only from PingPong and the two request methods, so Server stays null after a bare
        /// connect.
        /// </summary>
        private void SetServer(DescClientHub value)
        {
            try
            {
                _clients = Clients;
                _server = value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public async Task<bool> PingPong(string message)
        {
            using (JaegerMonitor momitor = new JaegerMonitor())
            {
                // Created before the try so that a failed ping can record the exception; the
                // method returns true either way.
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    SetServer(this);
                    await _clients.Client(Context.ConnectionId).SendAsync("PingPongAsync", true);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    ret.AddReturnedValue(ex, "");
                }
                return true;
            }
        }
        public override async Task OnConnectedAsync()
        {
            using(JaegerMonitor monitor=new JaegerMonitor())
            {
                try
                {
                    await base.OnConnectedAsync();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
        /// <summary>
        /// Does not clear the stored proxies, so a stored requester stays in place after its
        /// connection closes.
        /// </summary>
        public override async Task OnDisconnectedAsync(Exception exception)
        {
            try
            {
                await base.OnDisconnectedAsync(exception);

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// The caller is recorded before checking DescAccountingHub.Server, and when that is null
        /// the request stops there without telling the caller.
        /// </summary>
        public async Task GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _getAllCaller = Clients.Caller;
                if (DescAccountingHub.Server == null)
                    return;
                await DescAccountingHub.Server.GetAllAsync(status, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Sends the list to the last GetAllAsync caller; if none has called yet, the null proxy
        /// makes the send throw, and the exception is logged.
        /// </summary>
        public async Task GetAllResponse(List<WebDesc> e)
        {
            try
            {
                await _getAllCaller.SendAsync("OnGetAllItems", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Same as GetAllResponse, but for the last caller of GetAllWithSectionAsync.
        /// </summary>
        public async Task GetAllWithSectionResponse(List<WebDesc> e)
        {
            try
            {
                await _getAllWithSectionCaller.SendAsync("OnGetAllWithSectionItems", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Passes the section together with status, token and tranName, in that order, to the
        /// accounting hub.
        /// </summary>
        public async Task GetAllWithSectionAsync(DescSection section, bool? status, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _getAllWithSectionCaller = Clients.Caller;
                if (DescAccountingHub.Server == null)
                    return;
                await DescAccountingHub.Server.GetAllWithSectionAsync(section, status, token, tranName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
