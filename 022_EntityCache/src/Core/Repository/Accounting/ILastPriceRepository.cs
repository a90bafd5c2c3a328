/*
 * Contract for LastPriceBusiness rows keyed by LastPriceCompositeKey. It covers lookups by key, by
 * product and tafsil, or by order, bulk saves, and tracking of keys not yet sent.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.CompositeKeys;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;

namespace EntityCache.Core.Repository.Accounting
{
    public interface ILastPriceRepository : IHasContext, INoGuidRepository<LastPriceBusiness>
    {
        Task<LastPriceBusiness> GetAsync(LastPriceCompositeKey key, CancellationToken token, string tranName);
        /// <summary>
        /// Takes the whole list with a flush flag and a retry count tryCount, and reports the
        /// outcome as a ReturnedSaveFuncInfo.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SaveAllAsync(List<LastPriceBusiness> lst, bool flush, short tryCount, CancellationToken token, string tranName);
        Task<IEnumerable<LastPriceBusiness>> GetAllAsync(Guid productGuid, Guid tafsilGuid, Document asType,
            CancellationToken token, string tranName);
        Task<IEnumerable<LastPriceBusiness>> GetAllAsync(Guid orderGuid, Document asType, CancellationToken token, string tranName);
        /// <summary>
        /// Records a SaveResponse for one composite key; here the token comes before tryCount,
        /// unlike SaveAllAsync.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse<LastPriceCompositeKey> item, CancellationToken token, short tryCount, string tranName);
        Task<List<LastPriceCompositeKey>> GetAllNotSentAsync(CancellationToken token, string tranName);
    }
}
