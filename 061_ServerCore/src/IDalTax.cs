/*
 * Contract for tax records, read one partition at a time. GetPartitionsAsync lists short ids that
 * widen to the int partitionId of GetAllAsync.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.EventArgs;

namespace Server.Core
{
    public interface IDalTax
    {
        Task<List<SaveResponse>> SaveAsync(short DepId, long hashid, ENSource source, List<WebTax> lst, CancellationToken token);
        Task<List<WebTax>> GetAllAsync(short DepId, long HashId, int partitionId, CancellationToken cancellationToken);
        /// <summary>
        /// This takes the Guid before the department id, the reverse of IDalTafsilGroup.GetAsync,
        /// so positional arguments must follow this order.
        /// </summary>
        Task<WebTax> GetAsync(Guid guid, short depId);
        Task<List<short>> GetPartitionsAsync(short DepId, long hashId, CancellationToken cancellationToken);
    }
}
