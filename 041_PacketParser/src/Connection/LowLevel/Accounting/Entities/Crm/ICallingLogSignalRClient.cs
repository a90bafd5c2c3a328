/*
 * Contract for a SignalR client over calling logs. GetAllAsync turns a CallingLogFilter into a
 * list of WebCallingLogReport rows. GetAsync returns one full WebCallingLog, keyed by a string
 * uuid rather than a Guid.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.Crm;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;

namespace PacketParser.Connection.LowLevel.Accounting.Entities.Crm
{
    public interface ICallingLogSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<List<WebCallingLogReport>>> GetAllAsync(CallingLogFilter filter, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfoWithValue<WebCallingLog>> GetAsync(string uuid, CancellationToken token, string tranName);
    }
}
