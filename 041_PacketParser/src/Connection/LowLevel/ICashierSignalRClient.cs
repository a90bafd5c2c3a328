/*
 * Reads cashiers through the generic client: all of them for a nullable status, or one by guid,
 * with each result wrapped together with save-function info.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Connection.LowLevel
{
    public interface ICashierSignalRClient :
        IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<List<WebCashier>>> GetAllAsync(
            bool? status, CancellationToken token, string tranName);

        Task<ReturnedSaveFuncInfoWithValue<WebCashier>> GetAsync(
            Guid guid, CancellationToken token, string tranName);
    }
}
