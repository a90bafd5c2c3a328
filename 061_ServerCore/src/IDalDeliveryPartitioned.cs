/*
 * Declares a partition-based delivery contract in which both writes also take a CancellationToken.
 * It covers per-partition reads, partition listing, reads by a Guid list, and save and remove,
 * with tryCount defaulting to 10.
 */
namespace Server.Core;

public interface IDalDeliveryPartitioned
{
    Task<List<WebDelivery>> GetAllAsync(short DepId, long HashId, short Partition, CancellationToken cancellationToken);
    Task<List<WebDelivery>> GetDeliveryByGuidSAsync(short DepId, List<Guid> list, CancellationToken cancellationToken);
    Task<BusinessLayer.ReturnedSaveFuncInfo> SaveDeliveryAsync(PacketParser.EventArgs.ConnectionEventArgs<WebDelivery> e, CancellationToken token, short tryCount = 10);
    Task<BusinessLayer.ReturnedSaveFuncInfo> RemoveAsync(PacketParser.Entities.ConnectionData connection, Guid guid, CancellationToken token, short tryCount = 10);
    Task<List<short>> GetPartitionsAsync(short DepId, long hashId, CancellationToken cancellationToken);
}
