/*
 * Declares WebDiscountCoupon storage: a batch save with the source ahead of the list,
 * per-partition reads taking an int partition, short partition listing, and a nullable Guid
 * lookup.
 */
namespace Server.Core;

public interface IDalDiscountCoupon
{
    Task<List<PacketParser.EventArgs.SaveResponse>> SaveAsync(short DepId, long hashid, ENSource source, List<WebDiscountCoupon> lst, CancellationToken token);
    Task<List<WebDiscountCoupon>> GetAllAsync(short DepId, long HashId, int partitionId, CancellationToken cancellationToken);
    Task<WebDiscountCoupon?> GetAsync(Guid guid, short depId);
    Task<List<short>> GetPartitionsAsync(short DepId, long hashId, CancellationToken cancellationToken);
}
