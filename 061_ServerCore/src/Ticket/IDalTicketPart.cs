/*
 * Declares asynchronous storage for ticket parts: list by connection and partition, load one by
 * Guid, save a batch with department, hash id and source, list client rows for the server, and
 * list a department's partitions.
 */
using PacketParser.Entities;
using PacketParser.EventArgs;
using Server.Core.Connection;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core.Ticket
{
    public interface IDalTicketPart
    {
        /// <summary>
        /// Unlike the ticket and ticket detail listings, this one takes no target type.
        /// </summary>
        Task<IEnumerable<WebTicketPart>> GetAllAsync(IClsConnectionData connection, short partition);
        Task<WebTicketPart> LoadDataAsync(System.Guid guid);
        Task<List<SaveResponse>> SaveAsync(short depId, long hashId, List<WebTicketPart> lst, ENSource source, CancellationToken token);
        Task<List<WebTicketPart>> GetallFromClients_ListForServerAsync(IClsConnectionData connection);
        Task<List<short>> GetPartitionsAsync(short depId, CancellationToken cancellationToken);
    }
}
