/*
 * Contract for a SignalR client over WebCusTitle entries: a list call filtered by a nullable
 * status and a single lookup by Guid, both cancellable and tagged with tranName.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;

namespace PacketParser.Connection.LowLevel.Accounting.Entities.Customer
{
    public interface ICustomerTitelSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<List<WebCusTitle>>> GetAllAsync(bool? status, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfoWithValue<WebCusTitle>> GetAsync(Guid guid, CancellationToken token, string tranName);
    }
}
