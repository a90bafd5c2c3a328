/*
 * Repository for LotteryBusiness with one extra query filtered by LotteryStatus, a date range from
 * date1 to date2, and a customer Guid, all required.
 */
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting
{
    public interface ILotteryRepository : IRepository<LotteryBusiness>, INoGuidRepository<LotteryBusiness>
    {
        Task<IEnumerable<LotteryBusiness>> GetAllAsync(LotteryStatus status, DateTime date1, DateTime date2, Guid cusGuid, CancellationToken token, string tranName);
    }
}
