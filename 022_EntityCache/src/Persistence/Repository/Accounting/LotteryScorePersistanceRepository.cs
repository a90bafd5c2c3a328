/*
 * Binds the lottery-score repository contract to the shared SQLite persistence base, with no
 * mapping or query logic for this entity. The overloads that take a token forward to their
 * counterparts that take a transaction name. Those counterparts, the mapper properties and both
 * flags raise NotImplementedException.
 */
using System.Threading;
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
    public class LotteryScorePersistanceRepository : PersistenceRepository<LotteryScoreBusiness, LotteryScore>, ILotteryScoreRepository
    {
        /// <summary>
        /// Only forwards the connection and context to the base.
        /// </summary>
        public LotteryScorePersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }

        public override bool HasStatus => throw new NotImplementedException();

        public override bool HasModified => throw new NotImplementedException();

        public override IItemAsyncMapper<LotteryScore, LotteryScoreBusiness> MapFromDatabase => throw new NotImplementedException();

        public override IItemAsyncMapper<LotteryScoreBusiness, LotteryScore> MapToDatabase => throw new NotImplementedException();

        /// <summary>
        /// Both this overload and the token overload below end here, so every call raises
        /// NotImplementedException, whatever the date range, status or customer guid.
        /// </summary>
        public Task<IEnumerable<LotteryScoreBusiness>> GetAllAsync(DateTime date1, DateTime date2, LotteryStatus status, Guid cusGuid, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Typed to return a list of Guids for the given count, but it raises
        /// NotImplementedException for any count, including when reached from the token overload.
        /// </summary>
        public Task<List<Guid>> StartLottery(int count, string tranName)
        {
            throw new NotImplementedException();
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<IEnumerable<LotteryScoreBusiness>> GetAllAsync(DateTime date1, DateTime date2, LotteryStatus status, Guid cusGuid, CancellationToken token, string tranName = null) => GetAllAsync(date1, date2, status, cusGuid, tranName);
        /// <summary>
        /// The token is dropped when forwarding, so it cannot cancel the call.
        /// </summary>
        public Task<List<Guid>> StartLottery(int count, CancellationToken token, string tranName = null) => StartLottery(count, tranName);

    }
}
