/*
 * Contract for WebViewCheckM records per department, read whole or one hash partition at a time.
 * Each read comes in both an awaitable form and a blocking form with matching arguments. Saving
 * takes the source after the list and takes no hash id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using PacketParser.Entities;
using PacketParser.EventArgs;

namespace Server.Core
{
    public interface IDalViewCheckM
    {
        Task<List<SaveResponse>> SaveAsync(short DepId, List<WebViewCheckM> lst, ENSource Source, CancellationToken token);
        Task<IEnumerable<WebViewCheckM>> GetAllAsync(short DepId, CancellationToken cancellationToken);
        Task<List<WebViewCheckM>> GetAllAsync(short DepId, long HashId, short Partition, CancellationToken cancellationToken);
        Task<List<short>> GetPartitionsAsync(short DepId, long hashId, CancellationToken cancellationToken);
        /// <summary>
        /// The blocking whole-department read returns an IEnumerable, like its async counterpart,
        /// while the partition read returns a List.
        /// </summary>
        IEnumerable<WebViewCheckM> GetAll(short DepId, CancellationToken cancellationToken);
        List<WebViewCheckM> GetAll(short DepId, long HashId, short Partition, CancellationToken cancellationToken);
        List<short> GetPartitions(short DepId, long hashId, CancellationToken cancellationToken);
    }
}
