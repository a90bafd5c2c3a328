/*
 * Declares asynchronous ticket storage: listing a department's tickets between two dates, or by
 * target type, connection and partition; loading one ticket by Guid; saving a batch with a
 * department, hash id and source; listing client tickets for the server; and listing a
 * department's partition numbers.
 */
using PacketParser.Entities;
using PacketParser.EventArgs;
using Server.Core.Connection;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core.Ticket
{
    public interface IDalTicket
    {
        Task<IEnumerable<WebTicket>> GetAllAsync(short depId, DateTime date1, DateTime date2, CancellationToken cancellationToken);
        Task<IEnumerable<WebTicket>> GetAllAsync(EnTargetType ticketTarget, IClsConnectionData connection, short partition);
        Task<WebTicket> LoadDataAsync(System.Guid guid);
        Task<IEnumerable<SaveResponse>> Save(short depId, long hashId, IEnumerable<WebTicket> lst, ENSource source, CancellationToken token);
        Task<IEnumerable<WebTicket>> GetallFromClients_ListForServerAsync(IClsConnectionData connection);
        Task<List<short>> GetPartitionsAsync(short depId, CancellationToken cancellationToken);
    }
}
