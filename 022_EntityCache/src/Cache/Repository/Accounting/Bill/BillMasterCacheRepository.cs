using EntityCache.Business.Accounting.Bill;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Bill;
using EntityCache.Mapping.BusinessMappers.Accounting.Bill;
using PacketParser.Caching;
using Serilog;
using System;

namespace EntityCache.Cache.Repository.Accounting.Bill
{
    /// <summary>
    /// class for BillMasterCacheRepository caching
    /// </summary>
    public class BillMasterCacheRepository : CacheRepository<BillMasterBusiness>, IBillMasterRepository
    {

        /// <summary>
        /// db repository
        /// </summary>
        private IBillMasterRepository _dbRepository;
        /// <summary>
        /// mapper between business to log object
        /// </summary>
        public override PacketParser.Mapping.IItemAsyncMapper<BillMasterBusiness, BillMasterBusiness> Mapper => BillMasterMapper.Instance;
        /// <summary>
        /// it has status
        /// </summary>
        public override bool HasStatus => true;
        /// <summary>
        /// it has modified, alwayes return true
        /// </summary>
        public override bool HasModified => true;
        /// <summary>
        /// timing cache repository fr caching
        /// </summary>
        protected override TimingCache<Guid, BillMasterBusiness> TimingCache { get; set; }
        /// <summary>
        /// ctor: to build instance of BillMasterCacheRepository caching repository
        /// </summary>
        /// <param name="dbRepository">db repository</param>
        /// <param name="CachingTime">caching time</param>
        /// <param name="cachingEnable">state of soft caching</param>
        public BillMasterCacheRepository(IBillMasterRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            // Kept typed, although this class adds no bill-specific members.
            _dbRepository = dbRepository;
            // Entries are keyed by guid; the cache is built after base construction because it
            // uses ContextGuid and Mapper.
            TimingCache = new TimingCache<Guid, BillMasterBusiness>(ContextGuid, Mapper, CachingTime);
        }
    }

    /// <summary>
    /// Uses the base without a guid id, so entries here are keyed by string instead of Guid.
    /// </summary>
    public class TempBillCacheRepository : CacheRepositoryNoGuiId<TempBillBusiness, string>, ITempBillRepository
    {

        /// <summary>
        /// db repository
        /// </summary>
        private ITempBillRepository _dbRepository;
        /// <summary>
        /// mapper between business to log object
        /// </summary>
        public override PacketParser.Mapping.IItemAsyncMapper<TempBillBusiness, TempBillBusiness> Mapper => TempBillMapper.Instance;
        /// <summary>
        /// it has no status
        /// </summary>
        public override bool HasStatus => false;
        /// <summary>
        /// it has no modified, never return true
        /// </summary>
        public override bool HasModified => false;
        /// <summary>
        /// timing cache repository fr caching
        /// </summary>
        protected override TimingCache<string, TempBillBusiness> TimingCache { get; set; }
        /// <summary>
        /// ctor: to build instance of tempBill caching repository
        /// </summary>
        /// <param name="dbRepository">db repository</param>
        /// <param name="cachingTime">caching time</param>
        public TempBillCacheRepository(ITempBillRepository dbRepository, int cachingTime) : base(dbRepository, cachingTime)
        {
            // The two-argument base constructor is called, so no caching flag is passed from here.
            _dbRepository = dbRepository;
            // The key type is string to match the base's second type argument; a Guid-keyed cache
            // would not fit this property.
            TimingCache = new TimingCache<string, TempBillBusiness>(ContextGuid, Mapper, cachingTime);
        }
    }
}
