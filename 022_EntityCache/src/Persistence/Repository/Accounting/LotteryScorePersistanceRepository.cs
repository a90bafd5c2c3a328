using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Entities;
using EntityCache.Entities.Accounting;
using EntityCache.Filters;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using static PacketParser.Entities.WebErrorLog;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting
{
    /// <summary>
    /// Every member throws NotImplementedException, so neither querying scores nor starting a
    /// lottery works through this repository.
    /// </summary>
    public class LotteryScorePersistanceRepository : PersistenceRepository<LotteryScoreBusiness, LotteryScore>, ILotteryScoreRepository
    {
        public LotteryScorePersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }

        public override bool HasStatus => throw new NotImplementedException();

        public override bool HasModified => throw new NotImplementedException();

        public override IItemAsyncMapper<LotteryScore, LotteryScoreBusiness> MapFromDatabase => throw new NotImplementedException();

        public override IItemAsyncMapper<LotteryScoreBusiness, LotteryScore> MapToDatabase => throw new NotImplementedException();

        public Task<IEnumerable<LotteryScoreBusiness>> GetAllAsync(DateTime date1, DateTime date2, LotteryStatus status, Guid cusGuid, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Throws on call for any count.
        /// </summary>
        public Task<List<Guid>> StartLottery(int count, string tranName)
        {
            throw new NotImplementedException();
        }
    }
}
