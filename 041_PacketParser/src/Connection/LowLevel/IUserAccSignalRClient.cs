/*
 * Contract for a SignalR client that reads one WebUserAcc by Guid, returned inside
 * ReturnedSaveFuncInfoWithValue and cancellable through the token.
 */
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace PacketParser.Connection.LowLevel
{
    public interface IUserAccSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<WebUserAcc>> GetAsync(Guid guid, CancellationToken token, string tranName);
    }
}
