/*
 * Stores WebProductPriceLevel rows: a batch save returning SaveResponse entries, a load by Guid,
 * and partitioned reads. GetPartitionsAsync yields short partition numbers; each widens to the int
 * partitionId that GetAllAsync takes, e.g. 3 passes as 3.
 */
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core
{
    public interface IDalProductPriceLevel
    {
        Task<List<SaveResponse>> SaveAsync(short DepId, long hashid, ENSource source, List<WebProductPriceLevel> lst, CancellationToken token);

        Task<List<WebProductPriceLevel>> GetAllAsync(short depId, long hashId, int partitionId, CancellationToken cancellationToken);

        Task<WebProductPriceLevel> GetAsync(Guid guid, short depId);

        Task<List<short>> GetPartitionsAsync(short depId, long hashId, CancellationToken cancellationToken);
    }
}
