/*
 * Keeps a SignalR connection for gold and currency prices. Server pushes are raised as events, and
 * two outgoing calls fetch ranked data or send changed prices. InitializeConnectionAsync maps
 * "NotifyPriceChangeAsync" pushes to DataRecieved and "ClientOnLoginAsync" pushes to OnLogin. Both
 * outgoing methods run CheckConnectionAsync first and stop at its error. They report every
 * failure, exceptions included, through the returned result object instead of throwing.
 * DisposeAsync runs its body once, notifies OnDisposed subscribers and then disposes the base
 * connection.
 */
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.Entities.GoldAndCurrency;
using Microsoft.AspNetCore.SignalR.Client;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SignalRCoreConnectionCore.GoldAndCurrency
{
    public class GoldAndCurrencySignalRClient : ClientHub.RetriableHubConnection, IGoldAndCurrencySignalRClient
    {
        #region Var

        /// <summary>
        /// Set on the first DisposeAsync call, so later calls return at once.
        /// </summary>
        private bool _isDisposed = false;

        #endregion

        #region ClientMethods

        /// <summary>
        /// Raised for each server price push.
        /// </summary>
        public event Func<List<WebGoldAndCurrencyDetail>, Task> DataRecieved;
        /// <summary>
        /// Raised when the server sends report data under "ClientOnLoginAsync".
        /// </summary>
        public event Func<List<WebGoldAndCurrencyReport>, Task> OnLogin;
        public event Func<object, EventArgs, Task> OnDisposed;
        #endregion

        #region IGenericHubMembers
        public string ContextGuid { get; set; }

        public override ClientHub.ServiceInfo ServiceInformation
        {
            get
            {
                return new ClientHub.ServiceInfo("طلا و ارز");
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// contextGuid is stored as given, and the rest goes to RetriableHubConnection.
        /// </summary>
        public GoldAndCurrencySignalRClient(string contextGuid, string endPointUrl, ILogger logger)
            : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        #endregion

        #region Methods

        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<List<WebGoldAndCurrencyDetail>>("NotifyPriceChangeAsync", (listData) =>
                {
                    // The Task returned by subscribers is not awaited, so the hub handler returns
                    // once their synchronous part has run.
                    DataRecieved?.Invoke(listData);
                });
                Connection.On<List<WebGoldAndCurrencyReport>>("ClientOnLoginAsync", (listData) =>
                {
                    OnLogin?.Invoke(listData);
                });
            }
            catch (Exception es)
            {
                WebErrorLog.Instance.StartLog(es);
            }
            return Task.CompletedTask;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<WebGoldAndCurrencyReport>>> GetRankedDataAsync(CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<List<WebGoldAndCurrencyReport>> res = new ReturnedSaveFuncInfoWithValue<List<WebGoldAndCurrencyReport>>();
            try
            {
                // The token governs only this connection check, and its errors are merged into
                // res.
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError)
                    return res;
                // The invoke itself uses CancellationToken.None, so once started it waits for the
                // server with no cancellation.
                var resRaw = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<WebGoldAndCurrencyReport>>>( "GetRankedDataAsync", CancellationToken.None).ConfigureAwait(false);
                res.AddReturnedValue(resRaw);
                if (res.HasError)
                    return res;
                // The value is copied only when neither the connection check nor the server reply
                // reported an error.
                res.value = (resRaw.value);
            }
            catch (Exception es)
            {
                WebErrorLog.Instance.StartLog(es);
                // The exception is recorded in res, so callers check HasError instead of catching.
                res.AddReturnedValue(es);
            }
            return res;
        }

        public async Task<ReturnedSaveFuncInfo> NotifyPriceChangeAsync(List<WebGoldAndCurrencyDetail> entities, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(await CheckConnectionAsync(token).ConfigureAwait(false));
                if (res.HasError)
                    return res;
                // SendCoreAsync returns once the message is sent and does not wait for the server
                // to handle it. The send is cancelled after 20 * 1000 = 20000 ms, and the list
                // travels as the only argument.
                await Connection.SendCoreAsync("SendChangedDataToClientsAsync", new object[] { entities }, new CancellationTokenSource(20 * 1000).Token).ConfigureAwait(false);
            }
            catch (Exception es)
            {
                WebErrorLog.Instance.StartLog(es);
                res.AddReturnedValue(es);
            }
            return res;
        }

        public override async ValueTask DisposeAsync()
        {
            try
            {
                // Makes repeated disposal a no-op.
                if (_isDisposed == true)
                    return;
                _isDisposed = true;
                // Clearing DataRecieved keeps pushes that arrive during teardown from reaching
                // subscribers.
                this.DataRecieved = null;
                if (OnDisposed != null)
                    PacketParser.Utilities.RaiseEvent<EventArgs>(OnDisposed, this, new EventArgs(), CancellationToken.None);
                await base.DisposeAsync().ConfigureAwait(false);
            }
            catch (Exception es)
            {
                WebErrorLog.Instance.StartLog(es);
            }
        }
        #endregion
    }
}
