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
    /// Cache for bio device relation records keyed by a string. cachingEnable is accepted but never
    /// passed to the base constructor.
    /// </summary>
    public class BioDeviceRelationCacheRepository : CacheRepositoryNoGuiId<BioDeviceRelationBusiness, string>, IBioDeviceRelationRepository
    {
        /// <summary>
        /// نقش اقدام به تبدیل بیزینس به دیدی که شخصی آماده سازی میکند
        /// </summary>
        public override IItemAsyncMapper<BioDeviceRelationBusiness, BioDeviceRelationBusiness> Mapper { get { return BioDeviceRelationMapper.Instance; } }
        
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
        /// A separate disposed flag kept only by this class and set only through Dispose.
        /// </summary>
        public bool IsDisposed { get; private set; }


        protected override TimingCache<string, BioDeviceRelationBusiness> TimingCache { get; set; }

        /// <summary>
        /// The two-argument base constructor is called, so the cachingEnable value has no effect on
        /// this class.
        /// </summary>
        public BioDeviceRelationCacheRepository(IBioDeviceRelationRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<string, BioDeviceRelationBusiness>(ContextGuid, Mapper, CachingTime);
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                // Set before cleanup so a second Dispose returns early even if the base cleanup
                // throws.
                IsDisposed = true;

                // The repository is dropped without being disposed; its owner keeps that duty.
                _dbRepository = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Every lookup below goes straight to the database and none of them reads or fills the
        /// timing cache.
        /// </summary>
        public Task<BioDeviceRelationBusiness> GetAsync(Guid bioGuid, Guid deviceGuid, CancellationToken token, string tranName) =>
         _dbRepository.GetAsync(bioGuid, deviceGuid, token, tranName);
        /// <summary>
        /// The same relation looked up by device and hardware code instead of by the pair of Guids.
        /// </summary>
        public Task<BioDeviceRelationBusiness> GetAsync(Guid deviceGuid, int hardwareCode, CancellationToken token, string tranName) =>
            _dbRepository.GetAsync(deviceGuid, hardwareCode, token, tranName);
        public Task<IEnumerable<BioDeviceRelationBusiness>> GetAllAsync(BioDeviceRelationFilter filter, CancellationToken token, string tranName) => _dbRepository.GetAllAsync(filter, token, tranName);
        public Task<BioDeviceRelationBusiness> GetByPersonAsync(Guid deviceGuid, Guid personGuid, CancellationToken token, string tranName) =>
        _dbRepository.GetByPersonAsync(deviceGuid, personGuid, token, tranName);
        /// <summary>
        /// Removes by the bio and device Guid pair directly in the database; cached copies are not
        /// evicted.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid bioGuid, Guid deviceGuid, CancellationToken token, string tranName) => _dbRepository.RemoveAsync(bioGuid, deviceGuid, token, tranName);
        /// <summary>
        /// دریافت و نمایش دسترسی افراد در دستگاه مورد نظر
        /// </summary>
        public Task<IEnumerable<BioDeviceRelationModel>> GetAllAsync(Guid deviceGuid, CancellationToken token, string tranName) => _dbRepository.GetAllAsync(deviceGuid, token, tranName);

        private IBioDeviceRelationRepository _dbRepository;
    }
}
