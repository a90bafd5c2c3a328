/*
 * Contract for visit records: loading by Guid, saving lists with hash and source, and reads driven
 * by a connection object.
 */
using PacketParser.EventArgs;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Server.Core.Connection;

namespace Server.Core
{
    public interface IDalVisit
    {
        Task<WebVisit> LoadDataAsync(Guid guid);
        Task<List<SaveResponse>> Save(short depId, long hashId, List<WebVisit> lst, ENSource source, CancellationToken token);
        Task<List<short>> GetPartitionsAsync(short depId, CancellationToken cancellationToken);
        Task<List<WebVisit>> GetallFromClients_ListForServerAsync(IClsConnectionData connection);
        /// <summary>
        /// This takes the connection instead of separate department, hash and token arguments;
        /// IClsConnectionData exposes DepId, HashId and cancellationToken.
        /// </summary>
        Task<List<WebVisit>> GetAllAsync(IClsConnectionData connection, short partition);
    }
}
