using PacketParser.Entities;
using PacketParser.EventArgs;
using Server.Core.Connection;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core
{
    /// <summary>
    /// Data-access contract for entity sync rows, shaped like the introduction method contract.
    /// </summary>
    public interface IDalSyncEntity
    {
        /// <summary>
        /// Department and device come from the connection; only the partition is passed.
        /// </summary>
        Task<IEnumerable<WebEntitySync>> GetAllAsync(IClsConnectionData connection, short partition);

        /// <summary>
        /// Looks up by guid alone, with no department filter.
        /// </summary>
        Task<WebEntitySync> LoadDataAsync(Guid guid);

        /// <summary>
        /// Returns one save response per row.
        /// </summary>
        Task<IEnumerable<SaveResponse>> Save(short depId, long hashId, IEnumerable<WebEntitySync> lst, ENSource source, CancellationToken token);

        Task<IEnumerable<short>> GetPartitionsAsync(short depId, long hashId, CancellationToken cancellationToken);

        /// <summary>The department's sync state (its reset flags), for the sync to a client.</summary>
        Task<SyncInformation> GetSyncInformation(short depId, long hashId, CancellationToken cancellationToken);

        /// <summary>The guids of the rows not yet delivered, of any department.</summary>
        Task<List<Guid>> SelectNotDeliveryItems();
    }
}
