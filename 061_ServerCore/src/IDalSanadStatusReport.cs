/*
 * Stores WebSanadStatusReport rows: a batch save returning SaveResponse entries, a load by Guid,
 * and partitioned reads. GetPartitionsAsync returns short partition numbers; each widens
 * implicitly to the int partitionId that GetAllAsync takes, e.g. 2 passes as 2.
 */
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core
{
    public interface IDalSanadStatusReport
    {
        Task<List<SaveResponse>> SaveAsync(short depId, long hashid, ENSource source, List<WebSanadStatusReport> lst, CancellationToken token);

        Task<List<WebSanadStatusReport>> GetAllAsync(short depId, long hashId, int partitionId, CancellationToken cancellationToken);

        Task<WebSanadStatusReport> GetAsync(Guid guid, short depId);

        Task<List<short>> GetPartitionsAsync(short depId, long hashId, CancellationToken cancellationToken);
    }
}
