/*
 * Reads ticket parts, either all of them for a nullable status or one by guid, with each result
 * wrapped together with save-function info.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Connection.LowLevel
{
    public interface ITicketPartSignalRClient :
        IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<List<WebTicketPart>>> GetAllAsync(
            bool? status, CancellationToken token, string tranName);

        Task<ReturnedSaveFuncInfoWithValue<WebTicketPart>> GetAsync(
            Guid guid, CancellationToken token, string tranName);
    }
}
