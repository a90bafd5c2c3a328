/*
 * Contract for a SignalR client that lists WebTicketTarget entries, narrowed by a nullable status;
 * it has no single-item or save call.
 */
using Microsoft.AspNetCore.SignalR.Client;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace PacketParser.Connection.LowLevel
{
    public interface ITicketTargetSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<List<WebTicketTarget>>> GetAllAsync(bool? status, CancellationToken token, string tranName);
    }
}
