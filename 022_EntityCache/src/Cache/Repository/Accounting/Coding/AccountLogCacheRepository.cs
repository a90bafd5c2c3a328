using EntityCache.Business.Accounting.Coding;
using EntityCache.Core.Repository.Accounting.Coding;
using EntityCache.Mapping.BusinessMappers.Accounting.Coding;
using  PacketParser.Caching;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.Coding
{
    /// <summary>
    /// class for accountLogCaching
    /// </summary>
    public class AccountLogCacheRepository : CacheRepository<AccountLogBusiness>, IAccountLogRepository
    {
        /// <summary>
        /// db repository
        /// </summary>
        private IAccountLogRepository _dbRepository;

        /// <summary>
        /// mapper between business to log object
        /// </summary>
        public override PacketParser.Mapping.IItemAsyncMapper<AccountLogBusiness, AccountLogBusiness> Mapper => AccountLogMapper.Instance;
        /// <summary>
        /// has status, never return true
        /// </summary>
        public override bool HasStatus => false;
        /// <summary>
        /// has modified, alwayes return true
        /// </summary>
        public override bool HasModified => true;
        /// <summary>
        /// timing cache repository fr caching
        /// </summary>
        protected override TimingCache<Guid, AccountLogBusiness> TimingCache { get; set; }

        /// <summary>
        /// ctor: to build instance of  accountLogCacheRepository
        /// </summary>
        /// <param name="dbRepository">Db repository, to call over cache missed</param>
        /// <param name="CachingTime">cache time to stay in cache</param>
        /// <param name="cachingEnable">is cache enable</param>
        public AccountLogCacheRepository(IAccountLogRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            // Kept typed, although this class adds no log-specific members.
            _dbRepository = dbRepository;
            // Built after base construction, since ContextGuid and Mapper come from the base type.
            TimingCache = new TimingCache<Guid, AccountLogBusiness>(ContextGuid, Mapper, CachingTime);
        }
    }
    /// <summary>
    /// class for accountCaching
    /// </summary>
    public class AccountCacheRepository : SyncCacheRepository<AccountBusiness>, IAccountRepository
    {
        /// <summary>
        /// db repository
        /// </summary>
        private IAccountRepository _dbRepository;

        /// <summary>
        /// mapper between business to log object
        /// </summary>
        public override PacketParser.Mapping.IItemAsyncMapper<AccountBusiness, AccountBusiness> Mapper => AccountMapper.Instance;
        /// <summary>
        /// has status, alwayes return true
        /// </summary>
        public override bool HasStatus => true;
        /// <summary>
        /// has modified, alwayes return true
        /// </summary>
        public override bool HasModified => true;
        /// <summary>
        /// timing cache repository fr caching
        /// </summary>
        protected override TimingCache<Guid, AccountBusiness> TimingCache { get; set; }

        /// <summary>
        /// ctor: to build instance of  accountCacheRepository
        /// </summary>
        /// <param name="dbRepository">Db repository, to call over cache missed</param>
        /// <param name="cachingTime">cache time to stay in cache</param>
        public AccountCacheRepository(IAccountRepository dbRepository, int cachingTime) : base(dbRepository, cachingTime, true)
        {
            // Kept as the specific interface so that the balance and sum operations below can
            // reach the database store.
            this._dbRepository = dbRepository;
            // Entries are keyed by guid; the cache is built after base construction because it
            // uses ContextGuid and Mapper.
            TimingCache = new TimingCache<Guid, AccountBusiness>(ContextGuid, Mapper, cachingTime);
        }

        /// <summary>
        /// Unlike the depot and tax log repositories, this Dispose rethrows after logging.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                // Cleared before base.Dispose; none of the methods below check IsDisposed, so a
                // call after dispose throws NullReferenceException.
                _dbRepository = null;
                base.Dispose();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// to remove an account record
        /// </summary>
        /// <param name="moeinGuid">Moein guid</param>
        /// <param name="tafsilGuid">Tafsil guid</param>
        /// <param name="account">account amount</param>
        /// <param name="tranName">transaction name</param>
        /// <param name="token">cancellation token, maybe cause operation cancelled exc</param>
        /// <returns>result of save</returns>
        public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> RemoveAsync(Guid moeinGuid, Guid tafsilGuid, decimal account, string tranName, CancellationToken token)
        {
            // Deletes in the database only; a cached AccountBusiness for the same moein and tafsil
            // stays in the cache until it expires.
            return _dbRepository.RemoveAsync(moeinGuid, tafsilGuid, account, tranName, token);
        }

        /// <summary>
        /// to get all account record by tafsil guid and status
        /// </summary>
        /// <param name="tafsilGuid">tafsil guid of account</param>
        /// <param name="tranName">transaction name</param>
        /// <param name="token">cancellation token, maybe cause operation cancelled exc</param>
        /// <param name="status">state whether deleted or not</param>
        /// <returns>list of account records</returns>
        public Task<IEnumerable<AccountBusiness>> GetAllAsync(Guid? moeinGuid, Guid? tafsilGuid, bool? status, CancellationToken token, string tranName)
            => _dbRepository.GetAllAsync(moeinGuid, tafsilGuid, status, token, tranName);
        public Task<IEnumerable<AccountBusiness>> GetAllAsync(List<Guid> tafsilGuidList, bool? status, CancellationToken token, string tranName)
            => _dbRepository.GetAllAsync(tafsilGuidList, status, token, tranName);
        public Task<IEnumerable<PacketParser.BusinessLayer.Models.AccountTableViewModel>> GetAllAsync(Guid tafsilGuid, bool? status, string tranName, CancellationToken token)
        {
            // A null status is passed through unchanged to the database store.
            return _dbRepository.GetAllAsync(tafsilGuid, status, tranName, token);
        }

        /// <summary>
        /// to get account sum of tafsil and moeing guids entered 
        /// </summary>
        /// <param name="moeinGuidList">list of moein guids</param>
        /// <param name="tafsilGuidList">list of tafsil guids</param>
        /// <param name="token">cancellation token, maybe cause operation cancelled exc</param>
        /// <param name="tranName">transaction name</param>
        /// <param name="status">state whether deleted or not</param>
        /// <returns></returns>
        public Task<decimal> GetAccountSumAsync(List<Guid> moeinGuidList, List<Guid> tafsilGuidList, bool? status, string tranName, CancellationToken token)
        {
            // Sums are computed by the database over both guid lists and never come from cached
            // entries.
            return _dbRepository.GetAccountSumAsync(moeinGuidList, tafsilGuidList, status, tranName, token);
        }

        /// <summary>
        /// to get account sum of tafsil and moeing guids entered 
        /// </summary>
        /// <param name="tafsilGuid">tafsil guid</param>
        /// <param name="moeinGuids">list of moein guids</param>
        /// <param name="token">cancellation token, maybe cause operation cancelled exc</param>
        /// <param name="tranName">transaction name</param>
        /// <returns></returns>
        public Task<decimal> GetAccountSumAsync(Guid tafsilGuid, List<Guid> moeinGuids, string tranName, CancellationToken token)
        {
            // This overload fixes a single tafsil and takes no status filter.
            return _dbRepository.GetAccountSumAsync(tafsilGuid, moeinGuids, tranName, token);
        }

        /// <summary>
        /// to remove not related accounts,ie moein-tafsils sent to data base
        /// </summary>
        /// <param name="data">moein tuple, tafsil list to removings</param>
        /// <param name="tranName">transaction name</param>
        /// <param name="token">cancellation token, maybe cause operation cancelled exc</param>
        /// <returns>result of save</returns>
        public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> RemoveNotRelatedAccountsAsync(List<Tuple<Guid, List<Guid>>> data, string tranName, CancellationToken token)
        {
            // Each tuple pairs a moein guid with its tafsil guids; removal happens in the database
            // only, and the cache is left as it is.
            return _dbRepository.RemoveNotRelatedAccountsAsync(data, tranName, token);
        }

        /// <summary>
        /// to set account record
        /// </summary>
        /// <param name="item">account record to set</param>
        /// <param name="tryCount">count of retry for set</param>
        /// <param name="tranName">transaction name</param>
        /// <param name="token">cancellation token, maybe cause operation cancelled exc</param>
        /// <returns>result of save</returns>
        public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SetAccountAsync(AccountBusiness item, short tryCount, string tranName, CancellationToken token)
        {
            // Saved straight to the database; the timing cache is not updated with this item.
            return _dbRepository.SetAccountAsync(item, tryCount, tranName, token);
        }

        /// <summary>
        /// to save balance to account table
        /// </summary>
        /// <param name="item">item account</param>
        /// <param name="tryCount">count of retry for set</param>
        /// <param name="tranName">transaction name</param>
        /// <param name="token">cancellation token, maybe cause operation cancelled exc </param>
        /// <returns></returns>
        public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> BallanceAccountAsync(AccountBusiness item, short tryCount, string tranName, CancellationToken token)
        {
            // Writes the balance in the database; the cached account is not refreshed.
            return _dbRepository.BallanceAccountAsync(item, tryCount, tranName, token);
        }

        /// <summary>
        /// to save balance to account table
        /// </summary>
        /// <param name="moeinGuid">moein guid </param>
        /// <param name="tafsilGuid">tafsil guid</param>
        /// <param name="gardesh">balance in akin model</param>
        /// <param name="tranName">transaction name</param>
        /// <param name="token">cancellation token, maybe cause operation cancelled exc </param>
        /// <returns>result of save as info style</returns>
        public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveBallanceAsync(Guid moeinGuid, Guid tafsilGuid, byte[] gardesh, string tranName, CancellationToken token)
        {
            // The gardesh bytes go to the database unchanged; this layer never reads their format.
            return _dbRepository.SaveBallanceAsync(moeinGuid, tafsilGuid, gardesh, tranName, token);
        }

        /// <summary>
        /// to get ballance for a tafsil in gardesh_aki
        /// </summary>
        /// <param name="moeinGuid">moein guid</param>
        /// <param name="tafsilGuid">tafsil guid</param>
        /// <param name="tranName">transaction name</param>
        /// <param name="token">cancellation token, maybe cause operation cancelled exc </param>
        /// <returns> result of save with value in bytes as binary style </returns>
        public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<byte[]>> GetBallanceAsync(Guid moeinGuid, Guid tafsilGuid, string tranName, CancellationToken token)
        {
            // The balance comes back as raw bytes inside the result info, exactly as stored.
            return _dbRepository.GetBallanceAsync(moeinGuid, tafsilGuid, tranName, token);
        }

        public Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveRangeAsync(List<PacketParser.Entities.WebAccount> accounts, string tranName, CancellationToken token)
        {
            // Bulk save of web accounts, written to the database without filling the cache.
            return _dbRepository.SaveRangeAsync(accounts, tranName, token);
        }
    }
}
