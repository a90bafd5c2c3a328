/*
 * Contract for a SignalR client over moein accounts. GetAsync reads one WebMoein by Guid, and
 * SaveAsync writes one, taking an updateAccount flag and a short tryCount besides the item.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;

namespace PacketParser.Connection.LowLevel.Accounting.Entities.Moein
{
    public interface IMoeinSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<WebMoein>> GetAsync(Guid guid, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfo> SaveAsync(WebMoein moein, bool updateAccount, short tryCount, CancellationToken token, string tranName);
    }
}
