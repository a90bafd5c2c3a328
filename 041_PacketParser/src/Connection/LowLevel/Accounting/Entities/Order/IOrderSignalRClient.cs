/*
 * Contract for a SignalR client over orders. GetLastOrderByTafsilGuidAsync returns one
 * WebOrderReport for a tafsil Guid and a Document order type. GetAllAsync returns the reports that
 * match an OrderFilter.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using Microsoft.AspNetCore.SignalR.Client;
using System;

namespace PacketParser.Connection.LowLevel.Accounting.Entities.Order
{
    public interface IOrderSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<WebOrderReport>> GetLastOrderByTafsilGuidAsync(Guid tafsilGuid, Document orderType, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfoWithValue<List<WebOrderReport>>> GetAllAsync(OrderFilter filter, CancellationToken token, string tranName);
    }
}
