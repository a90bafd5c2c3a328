/*
 * Contract for a SignalR client over visitor areas. GetAllAsync lists WebVisitorArea entries under
 * an optional parent Guid, with status as a plain bool rather than nullable. GetAsync reads one
 * area by Guid.
 */
using PacketParser.BusinessLayer;
using System;
using PacketParser.Entities;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;

namespace PacketParser.Connection.LowLevel.Accounting.Entities.VisitorArea
{
    public interface IVisitorAreaSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<List<WebVisitorArea>>> GetAllAsync(Guid? parentGuid, bool status, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfoWithValue<WebVisitorArea>> GetAsync(Guid guid, CancellationToken token, string tranName);
    }
}
