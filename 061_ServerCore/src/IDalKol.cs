/*
 * Stores a department's WebKol rows: a batch save answered with a list of SaveResponse, reads
 * since a modified date or by hashId and partition, and one load by Guid; every read passes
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
    public interface IDalKol
    {
        Task<List<SaveResponse>> SaveAsync(short depId, long hashId, ENSource source, List<WebKol> lst, CancellationToken token);

        Task<List<WebKol>> GetAllAsync(short depId, DateTime modified, CancellationToken cancellationToken, bool loadGardeshHesab);

        Task<List<WebKol>> GetAllAsync(short depId, long hashId, int partitionId, CancellationToken cancellationToken, bool loadGardeshHesab);

        /// <summary>
        /// Partition numbers come back as short; each widens implicitly to the int partitionId of
        /// the partition overload of GetAllAsync.
        /// </summary>
        Task<List<short>> GetPartitionsAsync(short depId, long hashId, CancellationToken cancellationToken);

        Task<WebKol> GetAsync(Guid guid, short depId, bool loadGardeshHesab);

    }
}
