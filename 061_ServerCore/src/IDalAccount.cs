/*
 * Declares the async data access for a department's WebAccount records: saving a list tagged with
 * its source and hash id, reading all of them for a partition, by tafsil guid or by guid, and
 * listing partition ids.
 */
using PacketParser.Entities;
using PacketParser.EventArgs;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core
{
    public interface IDalAccount
    {
        Task<List<SaveResponse>> SaveAsync(short DepId, long hashid, ENSource source, List<WebAccount> lst, CancellationToken token);
        Task<List<WebAccount>> GetAllAsync(short DepId, long HashId, int partitionId, CancellationToken cancellationToken);
        Task<List<WebAccount>> GetAllByTafsilGuidAsync(short DepId, System.Guid tafsilGuid, CancellationToken cancellationToken);
        Task<WebAccount> GetAsync(System.Guid guid, short depId);
        Task<List<short>> GetPartitionsAsync(short DepId, long hashId, CancellationToken cancellationToken);
    }
}
