/*
 * Declares WebCallingLog access with IEnumerable results in place of lists. It covers a batch save
 * tagged with an ENSource, reads by modification time, in full or per hash-id partition, partition
 * listing, and Guid lookups.
 */
namespace Server.Core;

public interface IDalCallingLog
{
    Task<IEnumerable<PacketParser.EventArgs.SaveResponse>> SaveAsync(short DepId, long hashId, IEnumerable<WebCallingLog> lst, ENSource Source, CancellationToken token);
    Task<IEnumerable<WebCallingLog>> GetAllAsync(short DepId, DateTime Modified, CancellationToken cancellationToken);
    /// <summary>
    /// Unlike the overload at the end, this lookup takes no department id, and its result is not
    /// declared nullable.
    /// </summary>
    Task<WebCallingLog> GetAsync(Guid guid);
    Task<IEnumerable<WebCallingLog>> GetAllAsync(short DepId, CancellationToken cancellationToken);
    Task<IEnumerable<WebCallingLog>> GetAllAsync(short DepId, long HashId, short Partition, CancellationToken cancellationToken);
    Task<IEnumerable<short>> GetPartitionsAsync(short DepId, long hashId, CancellationToken cancellationToken);

    Task<IEnumerable<WebCallingLog>> GetallFromClients_ListForServerAsync(short DepId, CancellationToken cancellationToken);
    Task<WebCallingLog?> GetAsync(Guid guid, short depId);
}
