/*
 * Contract for a SignalR client with a single read: fetch one WebKol by its Guid, returned inside
 * ReturnedSaveFuncInfoWithValue.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;

namespace PacketParser.Connection.LowLevel.Accounting.Entities.Kol
{
    public interface IKolSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<WebKol>> GetAsync(Guid guid, CancellationToken token, string tranName);
    }
}
