/*
 * Reads tafsil groups, either all of them for a nullable status or one by guid; the wrapper
 * carries a list or a single item accordingly.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Connection.LowLevel
{
    public interface ITafsilGroupSignalRClient :
        IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<List<WebTafsilGroup>>> GetAllAsync(
            bool? status, CancellationToken token, string tranName);

        Task<ReturnedSaveFuncInfoWithValue<WebTafsilGroup>> GetAsync(
            Guid guid, CancellationToken token, string tranName);
    }
}
