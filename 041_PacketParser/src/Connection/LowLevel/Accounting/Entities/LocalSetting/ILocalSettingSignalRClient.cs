/*
 * Contract for a SignalR client that reads one local setting: a string key goes in, and its string
 * value comes back wrapped in ReturnedSaveFuncInfoWithValue.
 */
using PacketParser.BusinessLayer;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;

namespace PacketParser.Connection.LowLevel.Accounting.Entities.LocalSetting
{
    public interface ILocalSettingSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<string>> GetAsync(string key, CancellationToken token, string tranName);
    }
}
