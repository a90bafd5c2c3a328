/*
 * Saves ticket details and reads them through two GetAllAsync overloads: by master guid, giving
 * WebTicketDet rows, or by TicketDetFilter, giving WebTicketReport rows.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Connection.LowLevel
{
    public interface ITicketDetailSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfo> SaveAsync(
            WebTicketDet item, CancellationToken token, string tranName);

        Task<ReturnedSaveFuncInfoWithValue<List<WebTicketDet>>> GetAllAsync(
            Guid masterGuid, CancellationToken token, string tranName);

        /// <summary>
        /// The argument type picks the overload: passing a filter returns report rows rather than
        /// detail rows.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<List<WebTicketReport>>> GetAllAsync(
            TicketDetFilter filter, CancellationToken token, string tranName);
    }
}
