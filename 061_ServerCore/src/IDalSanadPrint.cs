/*
 * Stores WebSanadPrint rows: a batch save returning SaveResponse entries, a load by Guid, and
 * partitioned reads. GetPartitionsAsync returns short partition numbers, and each widens
 * implicitly to the int partitionId of GetAllAsync.
 */
using PacketParser.EventArgs;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core
{
    public interface IDalSanadPrint
    {
        Task<List<SaveResponse>> SaveAsync(short depId, long hashid, ENSource source, List<WebSanadPrint> lst, CancellationToken token);

        Task<List<WebSanadPrint>> GetAllAsync(short depId, long hashId, int partitionId, CancellationToken cancellationToken);

        Task<WebSanadPrint> GetAsync(Guid guid, short depId);

        Task<List<short>> GetPartitionsAsync(short depId, long hashId, CancellationToken cancellationToken);

    }
}
