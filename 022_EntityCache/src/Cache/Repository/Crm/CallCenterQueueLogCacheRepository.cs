using EntityCache.Business.Crm.Calling;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Crm;
using EntityCache.Mapping.BusinessMappers.Crm.Calling;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Crm
{
    /// <summary>
    /// تاریخچه صف تماس
    /// </summary>
    public class CallCenterQueueLogCacheRepository : CacheRepository<CallCenterQueueLogBusiness>, ICallCenterQueueLogRepository
    {
        /// <summary>
        /// نقش اقدام به تبدیل بیزینس به دیدی که شخصی آماده سازی میکند
        /// </summary>
        public override IItemAsyncMapper<CallCenterQueueLogBusiness, CallCenterQueueLogBusiness> Mapper { get { return CallCenterQueuLogMapper.Instance; } }
        /// <summary>
        /// آیا رکورد دارای وضعیت می باشد
        /// چک کردن وجود وضعیت رکورد به این معنی که
        /// وقتی مقدار آن تروی است قابلیت چرخش
        /// وضعیت رکورد از فعال به غیر فعال و برعکس
        /// فراهم باشد
        /// برای مثال در اطلاعات پایه هر بخش وضعیت وجود دارد ولی در بخش
        /// حضور و غیاب به هیچ عنوان نباید قابلیت فعال و غیر فعال شدن
        /// ورود کاربر ناچیت رور قرار داده شود و به طور دقیق غیر فعال شدن آن که باعث بد قول کاری میشود
        /// </summary>
        public override bool HasStatus => false;
        /// <summary>
        /// آیا رکورد دارای ساختار تغییرات می باشد
        /// اگر تروی باشد در هنگام ورود اطلاعات اقدام به ورود مقدار تاریخ
        /// و زمان ساخت رکورد و کاربر سازنده آن خواهد کرد
        /// و در صورت تغییر مقدار تاریخ و زمان و کاربر سازنده خواهد شد
        /// پس؛ نباید در بخش حسور و غیاب و رکورد های مشابه از آن استفاده کرد
        /// در صورت ساخت رکورد به صورت اینزرت به صور خودکار و در بخش کلاینت به صورت دستی
        /// تاریخ و زمان و کاربر سازنده رکورد وارد خواهد شد.
        /// </summary>
        public override bool HasModified => false;
        protected override TimingCache<Guid, CallCenterQueueLogBusiness> TimingCache { get; set; }

        /// <summary>
        /// Cache for call-centre queue log records keyed by Guid; the records carry no status or
        /// modified stamps.
        /// </summary>
        public CallCenterQueueLogCacheRepository(ICallCenterQueueLogRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, CallCenterQueueLogBusiness>(ContextGuid, Mapper, CachingTime);
        }

        /// <summary>
        /// There is no disposed check here, so each call runs again; the null-conditional call
        /// keeps a second run from failing on _dbRepository.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                // The database repository given to the constructor is disposed here, so it must be
                // owned by this instance alone.
                _dbRepository?.Dispose();
                _dbRepository = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Saving goes straight to the database and bypasses the timing cache, so a cached copy of
        /// the same record stays until it expires.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(CallCenterQueueLogBusiness item, CancellationToken token, string tranName) => _dbRepository.SaveAsync(item, token, tranName);

        private ICallCenterQueueLogRepository _dbRepository;
    }
}
