/*
 * Contract for a SignalR client over cashier log records. It reads one WebCashierLog by Guid and
 * saves one with a short tryCount, and each call also takes a cancellation token and a tranName
 * string.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;

namespace PacketParser.Connection.LowLevel.Accounting.Entities.CashierLog
{
    public interface ICashierLogSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<WebCashierLog>> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfo> SaveAsync(WebCashierLog item, short tryCount, CancellationToken token, string tranName);
    }
}
