/*
 * Stores a department's WebMoein rows: a batch save answered with a list of SaveResponse, reads
 * since a Modified date or by HashId and partition, and a load by Guid; every read passes
 * loadGardeshHesab on.
 */
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core
{
    public interface IDalMoein
    {
        Task<List<SaveResponse>> SaveAsync(short DepId, long hashid, ENSource source, List<WebMoein> lst, CancellationToken token);

        Task<List<WebMoein>> GetAllAsync(short DepId, DateTime Modified, CancellationToken cancellationToken, bool loadGardeshHesab);

        Task<List<WebMoein>> GetAllAsync(short DepId, long HashId, int partitionId, CancellationToken cancellationToken, bool loadGardeshHesab);

        /// <summary>
        /// Partition numbers come back as short; each widens implicitly to the int partitionId that
        /// GetAllAsync takes.
        /// </summary>
        Task<List<short>> GetPartitionsAsync(short DepId, long hashId, CancellationToken cancellationToken);

        Task<WebMoein> GetAsync(Guid guid, short depId, bool loadGardeshHesab);
    }
}
