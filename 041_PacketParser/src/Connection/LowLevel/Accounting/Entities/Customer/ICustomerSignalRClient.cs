/*
 * Contract for a SignalR client over WebCus customers: one save and three reads. A customer can be
 * read by Guid through either GetAsync or GetFromDatabaseAsync, or by first and last name together
 * with a Guid through GetByNameAsync. Every call takes a cancellation token and a tranName string.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;

namespace PacketParser.Connection.LowLevel.Accounting.Entities.Customer
{
    public interface ICustomerSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfo> SaveAsync(WebCus Customer, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfoWithValue<WebCus>> GetAsync(Guid cusGuid, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfoWithValue<WebCus>> GetByNameAsync(string firstName, string lastName, Guid guid, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfoWithValue<WebCus>> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName);
    }
}
