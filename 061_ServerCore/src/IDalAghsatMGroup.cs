/*
 * Declares a slimmer contract for WebAghsatMGroup: a batch save tagged with an ENSource, partition
 * listing and per-partition reads keyed by department and hash id, and a nullable Guid lookup.
 */
namespace Server.Core;

public interface IDalAghsatMGroup
{
    Task<List<PacketParser.EventArgs.SaveResponse>> SaveAsync(short depId, long hashId, List<WebAghsatMGroup> lst, ENSource source, CancellationToken token);
    Task<List<short>> GetPartitionsAsync(short depId, long hashId, CancellationToken cancellationToken);
    Task<List<WebAghsatMGroup>> GetAllAsync(short depId, long hashId, short partition, CancellationToken cancellationToken);
    Task<WebAghsatMGroup?> GetAsync(Guid guid, short depId);
}
