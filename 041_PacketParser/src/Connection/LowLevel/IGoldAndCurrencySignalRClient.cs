/*
 * Async-disposable SignalR client that fetches ranked gold and currency reports on demand. It
 * raises events for received detail data and for login.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities.GoldAndCurrency;
using PacketParser.Entities.Interfaces;


namespace PacketParser.Connection.LowLevel
{
    public interface IGoldAndCurrencySignalRClient : INpAsyncDisposable
    {
        Task<ReturnedSaveFuncInfoWithValue<List<WebGoldAndCurrencyReport>>> GetRankedDataAsync(CancellationToken token);
        /// <summary>
        /// Handlers return Task. Invoking a multicast Func directly yields only the last handler's
        /// Task.
        /// </summary>
        event Func<List<WebGoldAndCurrencyDetail>, Task> DataRecieved;
        event Func<List<WebGoldAndCurrencyReport>, Task> OnLogin;


    }
}
