using EntityCache.Business.Attendance;
using EntityCache.Core.Repository.Attendance;
using EntityCache.Mapping.BusinessMappers.Attendance;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Attendance;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Filters.Attendance;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Attendance
{
    /// <summary>
    /// آمادهٍ سازی برای ارتباط با کش
    /// </summary>
    public class BioWriteDeviceLogCacheRepository : CacheRepository<BioWriteDeviceLogBusiness>, IBioWriteDeviceLogRepository
    {
        /// <summary>
        /// نقش اقدام به تبدیل بیزینس به دیدی که شخصی آماده سازی میکند
        /// </summary>
        public override IItemAsyncMapper<BioWriteDeviceLogBusiness, BioWriteDeviceLogBusiness> Mapper
        { get { return BioWriteDeviceLogMapper.Instance; } }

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
        public override bool HasStatus => true;

        /// <summary>
        /// آیا رکورد دارای ساختار تغییرات می باشد
        /// اگر تروی باشد در هنگام ورود اطلاعات اقدام به ورود مقدار تاریخ
        /// و زمان ساخت رکورد و کاربر سازنده آن خواهد کرد
        /// و در صورت تغییر مقدار تاریخ و زمان و کاربر سازنده خواهد شد
        /// پس؛ نباید در بخش حسور و غیاب و رکورد های مشابه از آن استفاده کرد
        /// در صورت ساخت رکورد به صورت اینزرت به صور خودکار و در بخش کلاینت به صورت دستی
        /// تاریخ و زمان و کاربر سازنده رکورد وارد خواهد شد.
        /// </summary>
        public override bool HasModified => true;

        /// <summary>
        /// A disposed flag belonging only to this class, set once at the start of Dispose.
        /// </summary>
        public bool IsDisposed { get; private set; }

        protected override TimingCache<Guid, BioWriteDeviceLogBusiness> TimingCache { get; set; }


        /// <summary>
        /// Cache for device write log records keyed by Guid; caching can be turned off with
        /// cachingEnable.
        /// </summary>
        public BioWriteDeviceLogCacheRepository(IBioWriteDeviceLogRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, BioWriteDeviceLogBusiness>(ContextGuid, Mapper, CachingTime);
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                IsDisposed = true;

                // The repository is dropped without being disposed; its owner disposes it.
                _dbRepository = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// The filtered query runs in the database and returns models rather than the cached
        /// business records.
        /// </summary>
        public Task<IEnumerable<BioWriteDeviceLogModel>> GetAllAsync(BioWriteDeviceLogFilter filter, CancellationToken token, string tranName) => _dbRepository.GetAllAsync(filter, token, tranName);

        private IBioWriteDeviceLogRepository _dbRepository;
    }
}
