/*
 * Declares WebDesc access: reads through an IClsConnectionData with partition defaulting to 0, a
 * Guid load not scoped by department, a batch save, and partition listing.
 */
using Server.Core.Connection;

namespace Server.Core;

public interface IDalDesc
{
    Task<IEnumerable<WebDesc>> GetAllAsync(IClsConnectionData connection, short partition = 0);
    Task<PacketParser.Entities.WebDesc> LoadDataAsync(Guid guid);
    Task<IEnumerable<PacketParser.EventArgs.SaveResponse>> SaveAsync(short depId, long hashId, IEnumerable<WebDesc> lst, ENSource source, CancellationToken token);
    Task<IEnumerable<short>> GetPartitionsAsync(short depId, long hashId, CancellationToken cancellationToken);
}
