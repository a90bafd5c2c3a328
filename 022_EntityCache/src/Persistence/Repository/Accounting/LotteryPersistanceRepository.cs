/*
 * Lottery repository over the generic persistence base, which receives the SQLite async connection
 * and the web context holder from the constructor. Its query method filters by status, two dates,
 * a customer Guid and a transaction name. The overload that also takes a CancellationToken passes
 * the other arguments on unchanged and drops the token.
 */
using System.Threading;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Entities.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser;
using SQLite;

namespace EntityCache.Persistence.Repository.Accounting
{
    public class LotteryPersistanceRepository : PersistenceRepository<LotteryBusiness, Lottery>, ILotteryRepository
    {
        /// <summary>
        /// Hands both arguments to the base constructor and keeps no state of its own.
        /// </summary>
        public LotteryPersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context)
            : base(asyncConnection, context)
        {
        }

        public override bool HasStatus { get => throw new NotImplementedException(); }

        public override bool HasModified { get => throw new NotImplementedException(); }

        public override IItemAsyncMapper<Lottery, LotteryBusiness> MapFromDatabase => throw new NotImplementedException();

        public override IItemAsyncMapper<LotteryBusiness, Lottery> MapToDatabase => throw new NotImplementedException();

        /// <summary>
        /// The token-taking overload below ends up here, so both forms give the same result for the
        /// same filter.
        /// </summary>
        public Task<IEnumerable<LotteryBusiness>> GetAllAsync(LotteryStatus status, DateTime date1, DateTime date2, Guid cusGuid, string tranName)
        {
            throw new NotImplementedException();
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<IEnumerable<LotteryBusiness>> GetAllAsync(LotteryStatus status, DateTime date1, DateTime date2, Guid cusGuid, CancellationToken token, string tranName = null) => GetAllAsync(status, date1, date2, cusGuid, tranName);

    }
}
