/*
 * Stores WebPrdSerial rows: a batch save answered with SaveResponse entries, a load by Guid, and
 * partitioned reads. GetPartitionsAsync lists short partition numbers for a depId and hashId, and
 * GetAllAsync also takes a short, so each number passes unchanged.
 */
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core
{
    public interface IDalPrdSerial
    {
        Task<List<SaveResponse>> SaveAsync(short DepId, long hashid, ENSource source, List<WebPrdSerial> lst, CancellationToken token);

        Task<WebPrdSerial> LoadDataAsync(short DepId, Guid guid);

        Task<List<short>> GetPartitionsAsync(short depId, long hashId, CancellationToken cancellationToken);
        Task<List<WebPrdSerial>> GetAllAsync(short depId, long hashId, short partition, CancellationToken cancellationToken);
    }
}
