/*
 * Contract for last-price records per department: one lookup by product Guid and tafsil Guid, bulk
 * saving, and reads by hash partition.
 */
using PacketParser.EventArgs;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.CompositeKeys;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using System.Threading;

namespace Server.Core
{
    public interface ILastPriceRepository
    {
        Task<ReturnedSaveFuncInfoWithValue<WebLastPrice>> GetLastPriceAsync(short depId, Guid prdGuid, Guid tafsilGuid);

        /// <summary>
        /// Responses are typed by LastPriceCompositeKey rather than the plain SaveResponse used
        /// elsewhere. flush, tryCount and source have no defaults, so every caller must supply
        /// them.
        /// </summary>
        Task<List<SaveResponse<LastPriceCompositeKey>>> SaveAllAsync(IEnumerable<WebLastPrice> lst
            , short depId
            , CancellationToken token
            , bool flush
            , short tryCount
            , ENSource source);
        Task<IEnumerable<WebLastPrice>> GetAllAsync(short depId, long hashId, short partition, CancellationToken cancellationToken);
        Task<IEnumerable<short>> GetPartitionsAsync(short depId, long hashId, CancellationToken cancellationToken);
    }
}
