/*
 * Contract for WebViewCheckSh records with the same shape as the WebViewCheckM contract: whole or
 * per-partition reads, each in awaitable and blocking form, and a save with no hash id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using PacketParser.Entities;
using PacketParser.EventArgs;

namespace Server.Core
{
    public interface IDalViewCheckSh
    {
        Task<List<SaveResponse>> SaveAsync(short DepId, List<WebViewCheckSh> lst, ENSource Source, CancellationToken token);
        /// <summary>
        /// Unlike the WebViewCheckM contract, the whole-department read returns a List in both
        /// forms rather than an IEnumerable.
        /// </summary>
        Task<List<WebViewCheckSh>> GetAllAsync(short DepId, CancellationToken cancellationToken);
        Task<List<WebViewCheckSh>> GetAllAsync(short DepId, long HashId, short Partition, CancellationToken cancellationToken);
        Task<List<short>> GetPartitionsAsync(short DepId, long hashId, CancellationToken cancellationToken);
        List<WebViewCheckSh> GetAll(short DepId, CancellationToken cancellationToken);
        List<WebViewCheckSh> GetAll(short DepId, long HashId, short Partition, CancellationToken cancellationToken);
        List<short> GetPartitions(short DepId, long hashId, CancellationToken cancellationToken);
    }
}
