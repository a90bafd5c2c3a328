/*
 * Repository for LotteryScoreBusiness that lists scores by date range, status and customer Guid,
 * and adds StartLottery, which takes an int count and returns a list of Guids.
 */
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting
{
    public interface ILotteryScoreRepository : IRepository<LotteryScoreBusiness>, INoGuidRepository<LotteryScoreBusiness>
    {
        Task<IEnumerable<LotteryScoreBusiness>> GetAllAsync(DateTime date1, DateTime date2, LotteryStatus status, Guid cusGuid,CancellationToken token, string tranName);
        Task<List<Guid>> StartLottery(int count, CancellationToken token, string tranName);
    }
}
