/*
 * Fetches calling-log detail rows that match a filter, wrapped in ReturnedSaveFuncInfoWithValue;
 * like the other clients here, each call takes a tranName string.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.Crm;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Connection.LowLevel
{
    public interface ICallingLogDetailSignalRClient :
        IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<List<WebCallingLogDetail>>> GetAllAsync(
            CallingLogDetailFilter filter, CancellationToken token, string tranName);
    }
}
