/*
 * Declares per-department and per-EntityPart status access. It covers the Guid list from
 * GetAllNotSentAsync, WebDelivery reads by partition or by a single Guid, deletion by Guid, and
 * int partition listing.
 */
using System.Data.SqlClient;
using PacketParser.BusinessLayer;
using Server.Core.Connection;


namespace Server.Core;

public interface IDalEntitiesDeliveryStatus
{
    Task<List<Guid>> GetAllNotSentAsync(short depId, EntityPart part, CancellationToken cancellationToken);

    Task<List<WebDelivery>?> GetAllAsync(short depId, long hashId, int partitionId, CancellationToken token);
    Task<WebDelivery?> Get(short depId, EntityPart part, Guid guid);
    Task<ReturnedSaveFuncInfo> DeleteAsync(short depId, EntityPart part, Guid guid);
    /// <summary>
    /// Performs the same delete, but on the SqlConnection that the caller passes in.
    /// </summary>
    Task<ReturnedSaveFuncInfo> DeleteAsync(short depId, EntityPart part, Guid guid, SqlConnection cn);
    Task<List<int>> GetAllPartitionsAsync(short depId, int hashId, CancellationToken token);
}
