/*
 * Stores WebNote rows: a batch save tagged with hashId and ENSource that answers with SaveResponse
 * entries, a load by Guid, and a listing for a depId with no other filter.
 */
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core
{
    public interface IDalNote
    {
        Task<List<SaveResponse>> SaveAsync(short DepId, long hashId, ENSource source, List<WebNote> lst, CancellationToken token);

        Task<WebNote> GetAsync(short depId, Guid guid);

        Task<List<WebNote>> GetAllAsync(short depId);
    }
}
