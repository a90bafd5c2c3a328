/*
 * Contract for a SignalR client over customer groups. GetAllAsync takes no filter argument and
 * returns a list of WebCusGroup, and GetAsync returns one group by Guid; both wrap their results
 * in ReturnedSaveFuncInfoWithValue.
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
    public interface ICustomerGroupSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<List<WebCusGroup>>> GetAllAsync(CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfoWithValue<WebCusGroup>> GetAsync(Guid guid, CancellationToken token, string tranName);
    }
}
