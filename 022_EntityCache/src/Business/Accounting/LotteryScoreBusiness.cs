using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// A lottery score given to a detail account for an order, valid until its expiry date.
    /// </summary>
    public class LotteryScoreBusiness : Serializable<LotteryScoreBusiness>, ILotteryScore, IHasGuid, IHasContext
    {
        public LotteryScoreBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Properties
        public string ContextGuid { get; set; }
        public Guid OrderGuid { get; set; }
        public DateTime DateM { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid CashierGuid { get; set; }
        public decimal Score { get; set; }
        public string Description { get; set; }
        public LotteryStatus Status { get; set; }
        bool IHasStatus.Status => Status != LotteryStatus.Deleted;
        public DateTime ExpirationDate { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        #endregion

        /// <summary>
        /// The scores of the status between the two dates (of one detail account unless cusGuid is empty), as the
        /// context's repository reads them.
        /// </summary>
        public static Task<IEnumerable<LotteryScoreBusiness>> GetAllAsync(string contextGuid, DateTime date1, DateTime date2, LotteryStatus status, Guid cusGuid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.LotteryScoreRepository.GetAllAsync(date1, date2, status, cusGuid, token, tranName);

        /// <summary>The score of the Guid, as the context's repository reads it (null when there is none).</summary>
        public static Task<LotteryScoreBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.LotteryScoreRepository.GetAsync(guid, token, tranName);

        /// <summary>Draws count winners among the scores (the lottery window's draw); the Guids of the winning scores.</summary>
        public static Task<List<Guid>> StartLottery(string contextGuid, int count, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.LotteryScoreRepository.StartLottery(count, token, tranName);

        /// <summary>Saves this score through the cache of its context.</summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(ContextGuid).CacheRepository.LotteryScoreRepository.SaveAsync(this, tryCount, token, tranName);

        /// <summary>
        /// Saves the scores through the cache of their context (the version-5 transfer's call).
        /// </summary>
        public static Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<LotteryScoreBusiness> list, short tryCount = 10, string tranName = "", CancellationToken token = default)
        {
            var items = list?.Where(q => q != null).ToList();
            if (items == null || items.Count == 0) return Task.FromResult(new ReturnedSaveFuncInfo());
            return ClsCache.GetCache(items[0].ContextGuid).CacheRepository.LotteryScoreRepository.SaveRangeAsync(items, tryCount, token, tranName);
        }
    }
}
