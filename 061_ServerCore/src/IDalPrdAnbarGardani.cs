/*
 * Stores WebPrdAnbarGardani rows: a batch save tagged with hashId and ENSource that returns
 * SaveResponse entries, a load by Guid, and a listing by Modified date. GetAll returns a Task even
 * though its name lacks the Async suffix.
 */
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core
{
    public interface IDalPrdAnbarGardani
    {
        Task<IEnumerable<SaveResponse>> SaveAsync(short DepId, long hashId, IEnumerable<WebPrdAnbarGardani> lst, ENSource source, CancellationToken token);

        Task<WebPrdAnbarGardani> LoadDataAsync(short depId, Guid guid);

        Task<IEnumerable<WebPrdAnbarGardani>> GetAll(short DepId, DateTime Modified, CancellationToken cancellationToken);
    }
}
