/*
 * Data-access contract for tafsil records per department: saving lists tagged with hash and
 * source, and reading by a modified DateTime or by hash partition, each read with the
 * loadGardeshHesab switch. It also offers single lookups.
 */
using PacketParser.Entities;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.EventArgs;
using System;

namespace Server.Core
{
    public interface IDalTafsil
    {
        Task<List<SaveResponse>> SaveAsync(short depId, long hashId, ENSource source, IEnumerable<WebTafsil> lst, CancellationToken token);
        Task<List<WebTafsil>> GetAllAsync(short depId, DateTime modified, CancellationToken cancellationToken, bool loadGardeshHesab);
        Task<List<WebTafsil>> GetAllAsync(short depId, long hashId, int partitionId, CancellationToken cancellationToken, bool loadGardeshHesab);
        Task<List<short>> GetPartitionsAsync(short depId, long hashId, CancellationToken cancellationToken);
        Task<WebTafsil> GetAsync(Guid guid, short depId, bool loadGardeshHesab, CancellationToken token);
        /// <summary>
        /// This read takes only a Guid and a token, with no department id, unlike every other read
        /// here.
        /// </summary>
        Task<List<WebTafsil>> GetTafsilFromAllDepartments(Guid guid, CancellationToken token);
    }
}
