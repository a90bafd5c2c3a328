/*
 * Fetches all desc entries for a nullable status, wrapped in ReturnedSaveFuncInfoWithValue,
 * through the generic client.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Connection.LowLevel
{
    public interface IDescSignalRClient :
        IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<List<WebDesc>>> GetAllAsync(
            bool? status, CancellationToken token, string tranName);
    }
}
