/*
 * Declares WebCustomerRole storage from the WordPress entity namespace: a batch save, full and
 * per-partition reads, a nullable Guid lookup, and partition listing.
 */
using PacketParser.Entities.WordPress;


namespace Server.Core
{
    public interface IDalCustomerRole
    {
        Task<List<PacketParser.EventArgs.SaveResponse>> SaveAsync(short DepId, long hashId, PacketParser.Entities.ENSource source, List<WebCustomerRole> lst, CancellationToken token);
        Task<List<WebCustomerRole>?> GetAllAsync(short DepId, CancellationToken cancellationToken);
        /// <summary>
        /// Takes the partition as an int. The short values from GetPartitionsAsync widen to int
        /// implicitly, so no cast is needed.
        /// </summary>
        Task<List<WebCustomerRole>?> GetAllAsync(short depId, long hashId, int partitionId, CancellationToken cancellationToken);
        Task<WebCustomerRole?> GetAsync(short depId, Guid guid);
        Task<List<short>> GetPartitionsAsync(short depId, long hashId, CancellationToken cancellationToken);
    }
}
