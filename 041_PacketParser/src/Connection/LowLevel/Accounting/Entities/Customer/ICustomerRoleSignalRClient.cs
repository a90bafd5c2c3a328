/*
 * Contract for a SignalR client that lists WebCustomerRole entries from the WordPress entity
 * namespace, narrowed by a nullable status flag; it has no single-item lookup.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities.WordPress;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;

namespace PacketParser.Connection.LowLevel.Accounting.Entities.Customer
{
    public interface ICustomerRoleSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<List<WebCustomerRole>>> GetAllAsync(bool? status, CancellationToken token, string tranName);
    }
}
