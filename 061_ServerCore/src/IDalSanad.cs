/*
 * Stores WebSanad rows: a batch save answered with SaveResponse entries, and a load by Guid. A
 * listing takes a single ReadStatus with ChangeReadST and an int top, and returns IEnumerable
 * rather than a List.
 */
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core
{
    public interface IDalSanad
    {
        Task<List<SaveResponse>> SaveAsync(short DepId, long hashid, ENSource source, List<WebSanad> lst, CancellationToken token);

        Task<WebSanad> LoadDataAsync(short DepId, Guid guid);

        Task<IEnumerable<WebSanad>> GetAllAsync(short DepId, ReadStatus ST, bool ChangeReadST, int top, CancellationToken cancellationToken);
    }
}
