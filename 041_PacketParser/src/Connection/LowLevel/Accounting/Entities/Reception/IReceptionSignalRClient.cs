/*
 * Contract for a SignalR client with one call: it returns the WebReceptionReport for a Guid,
 * wrapped in ReturnedSaveFuncInfoWithValue and cancellable through the token.
 */
using PacketParser.BusinessLayer;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Connection.LowLevel.Accounting.Entities.Reception
{
    public interface IReceptionSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<WebReceptionReport>> GetReportAsync(Guid guid, CancellationToken token, string tranName);
    }
}
