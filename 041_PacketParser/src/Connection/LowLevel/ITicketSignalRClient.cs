/*
 * Contract for a SignalR client over tickets: it saves a WebTicket, lists WebTicketReport rows
 * through a TicketFilter, reads one ticket by Guid and changes a ticket's status. SaveAsync here
 * takes no tryCount.
 */
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;

namespace PacketParser.Connection.LowLevel
{
    public interface ITicketSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfo> SaveAsync(WebTicket item, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfoWithValue<List<WebTicketReport>>> GetAllAsync(TicketFilter filter, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfoWithValue<WebTicket>> GetAsync(Guid guid, CancellationToken token, string tranName);
        /// <summary>
        /// The new status travels as a raw short id rather than as an enum type.
        /// </summary>
        Task<ReturnedSaveFuncInfo> ChangeStatusAsync(Guid guid, short statusId, CancellationToken token, string tranName);
    }
}
