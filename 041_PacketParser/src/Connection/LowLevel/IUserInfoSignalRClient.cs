/*
 * Contract for a SignalR client with one call that takes no key and returns a WebUserInformation
 * in the usual wrapper.
 */
using Microsoft.AspNetCore.SignalR.Client;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace PacketParser.Connection.LowLevel
{
    public interface IUserInfoSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<WebUserInformation>> GetAsync(CancellationToken token, string tranName);
    }
}
