/*
 * Declares asynchronous storage for ticket detail rows: list the details of one ticket Guid, or by
 * target type, connection and partition; load one by Guid; save a batch; list client rows for the
 * server; and list a department's partitions.
 */
using PacketParser.Entities;
using PacketParser.EventArgs;
using Server.Core.Connection;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core.Ticket
{
    public interface IDalTicketDet
    {
        Task<List<WebTicketDet>> GetAllAsync(System.Guid ticketGuid);
        Task<List<WebTicketDet>> GetAllAsync(EnTargetType ticketTarget, IClsConnectionData connection, short partition);
        Task<WebTicketDet> LoadDataAsync(System.Guid guid);
        Task<List<SaveResponse>> Save(short depId, long hashId, List<WebTicketDet> lst, ENSource source, CancellationToken token);
        Task<List<WebTicketDet>> GetallFromClients_ListForServerAsync(IClsConnectionData connection);
        Task<List<short>> GetPartitionsAsync(short depId, CancellationToken cancellationToken);
    }
}
