/*
 * Reads compact customer records either by guid or as a list; both calls take a list of moein
 * guids, and the list call also takes a nullable status.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Connection.LowLevel
{
    public interface ICustomerCompactSignalRClient :
        IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<WebCusCompact>> GetAsync(
            Guid guid, List<Guid> lstMoeinGuids, CancellationToken token, string tranName);

        Task<ReturnedSaveFuncInfoWithValue<List<WebCusCompact>>> GetAllAsync(
            List<Guid> lstMoeinGuids, bool? status, CancellationToken token, string tranName);
    }
}
