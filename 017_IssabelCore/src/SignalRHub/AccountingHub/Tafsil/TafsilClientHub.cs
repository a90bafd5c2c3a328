/*
 * Relays requests from connected clients to TafsilAccountingHub.Server and sends the results back.
 * Each request method stores the requesting connection's Caller proxy in a static field for that
 * kind of request. It also publishes this instance through Server via SetServer and then forwards
 * its arguments. The matching response method later pushes a result to the stored caller under a
 * fixed client method name. Because the caller fields are static and shared by all connections, a
 * result goes to whichever client sent the latest request of that kind. Requests are dropped with
 * no reply while TafsilAccountingHub.Server is null, and every exception is logged rather than
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace IssabelCore.SignalRHub.AccountingHub.Tafsil
{
    public class TafsilClientHub : Hub
    {
        #region Fields

        /// <summary>
        /// This static field hides the inherited Hub.Clients. The unqualified name Clients in this
        /// class reads the value stored by the latest SetServer call, while base.Clients is the
        /// current invocation's.
        /// </summary>
        private static IHubCallerClients Clients;
        /// <summary>
        /// There is one static proxy per request kind. Its request method overwrites it and the
        /// matching response method reads it, and it stays null until that request has arrived at
        /// least once.
        /// </summary>
        private static IClientProxy _getCaller;
        private static IClientProxy _getAllCaller;
        private static IClientProxy _nextCodeInGroupCaller;
        private static IClientProxy _getByTypeAndCodeCaller;
        private static IClientProxy _getByCodeCaller;
        private static IClientProxy _saveCaller;
        private static TafsilClientHub _server;

        #endregion

        #region Properties

        /// <summary>
        /// Holds the last instance that ran SetServer. It is null until some connection invokes
        /// PingPong or a request method, because OnConnectedAsync here does not set it.
        /// </summary>
        public static TafsilClientHub Server
        {
            get { return _server; }
        }

        #endregion

        /// <summary>
        /// Stores base.Clients in the static field and publishes the instance; any exception is
        /// logged so the calling method carries on.
        /// </summary>
        private void SetServer(TafsilClientHub value)
        {
            try
            {
                Clients = base.Clients;
                _server = value;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Liveness check that replies PingPongAsync true to the calling connection only, and
        /// registers this instance as Server on the way. It returns true even when the send fails,
        /// since the error is only logged.
        /// </summary>
        public async Task<bool> PingPong(string message)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                SetServer(this);
                await Clients.Clients(Context.ConnectionId).SendAsync("PingPongAsync", true);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }

            return true;
        }


        public override async Task OnConnectedAsync()
        {
            using var monitor = new JaegerMonitor();
            try
            {
                await base.OnConnectedAsync();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        public override async Task OnDisconnectedAsync(Exception exception)
        {
            try
            {
                await base.OnDisconnectedAsync(exception);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }

        /// <summary>
        /// Forwards a lookup by guid; the record comes back later through GetTafsilResponse.
        /// </summary>
        public async Task GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                // The caller is stored before the null check, so it is replaced even when the
                // request is then dropped.
                _getCaller = base.Clients.Caller;
                // With no TafsilAccountingHub instance yet, the method returns and the client gets
                // no reply.
                if (TafsilAccountingHub.Server is null)
                    return;
                await TafsilAccountingHub.Server.GetAsync(guid, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Sends a record as OnGetTafsil to the caller stored by GetAsync. If GetAsync has never
        /// run, _getCaller is null, so the send throws and the catch only logs it.
        /// </summary>
        public async Task GetTafsilResponse(WebTafsil e)
        {
            try
            {
                await _getCaller.SendAsync("OnGetTafsil", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public async Task GetAllAsync(EnSystem system, TafsilFilter filter, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _getAllCaller = base.Clients.Caller;
                if (TafsilAccountingHub.Server is null)
                    return;
                await TafsilAccountingHub.Server.GetAllAsync(system, filter, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Listeners must subscribe to OnGetAllItems to receive the list from GetAllAsync.
        /// </summary>
        public async Task GetAllTafsilResponse(List<WebTafsil> e)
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
        /// Asks for the next code in the group identified by tfGuid. The value returns as a
        /// ReturnedSaveFuncInfoWithValue&lt;long&gt; through NextCodeInGroupResponseAsync.
        /// </summary>
        public async Task NextCodeInGroupAsync(Guid tfGuid, EnSuggestionType suggestionMode,
            CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _nextCodeInGroupCaller = base.Clients.Caller;
                if (TafsilAccountingHub.Server is null)
                    return;
                await TafsilAccountingHub.Server.NextCodeInGroupAsync(tfGuid, suggestionMode, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Sends the suggested code as OnNextCodeInGroupAsync to the caller stored by
        /// NextCodeInGroupAsync.
        /// </summary>
        public async Task NextCodeInGroupResponseAsync(ReturnedSaveFuncInfoWithValue<long> e)
        {
            try
            {
                await _nextCodeInGroupCaller.SendAsync("OnNextCodeInGroupAsync", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Looks up a record by account type plus code; the answer comes through
        /// GetByTypeAndCodeResponseAsync.
        /// </summary>
        public async Task GetByTypeAndCodeAsync(HesabType hesabType, long code,
            CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _getByTypeAndCodeCaller = base.Clients.Caller;
                if (TafsilAccountingHub.Server is null)
                    return;
                await TafsilAccountingHub.Server.GetByTypeAndCodeAsync(hesabType, code, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        public async Task GetByTypeAndCodeResponseAsync(WebTafsil e)
        {
            try
            {
                await _getByTypeAndCodeCaller.SendAsync("OnGetByTypeAndCodeAsync", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Looks up a record by code alone; the answer comes through GetByCodeResponseAsync as
        /// OnGetByCodeAsync.
        /// </summary>
        public async Task GetByCodeAsync(long tafsilCode, CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _getByCodeCaller = base.Clients.Caller;
                if (TafsilAccountingHub.Server is null)
                    return;
                await TafsilAccountingHub.Server.GetByCodeAsync(tafsilCode, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        public async Task GetByCodeResponseAsync(WebTafsil e)
        {
            try
            {
                await _getByCodeCaller.SendAsync("OnGetByCodeAsync", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Delivers the save outcome as OnSaveAsync to the caller stored by SaveAsync.
        /// </summary>
        public async Task SaveResponseAsync(ReturnedSaveFuncInfo e)
        {
            try
            {
                await _saveCaller.SendAsync("OnSaveAsync", e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Forwards the record with updateAccount and tryCount exactly as given. This method reads
        /// neither value itself.
        /// </summary>
        public async Task SaveAsync(WebTafsil tafsil, bool updateAccount, short tryCount,
            CancellationToken token, string tranName)
        {
            try
            {
                SetServer(this);
                _saveCaller = base.Clients.Caller;
                if (TafsilAccountingHub.Server is null)
                    return;
                await TafsilAccountingHub.Server.SaveAsync(tafsil, updateAccount, tryCount, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }
}
