using EntityCache.Business.Attendance;
using EntityCache.Core.Repository.Attendance;
using EntityCache.Mapping.BusinessMappers.Attendance;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Attendance;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Entities.CompositeKeys;
using PacketParser.EventArgs;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Attendance
{
    /// <summary>
    /// Cache for device write requests keyed by a string. The send queue operations go straight to
    /// the database.
    /// </summary>
    public class BioWriteDeviceCacheRepository : CacheRepositoryNoGuiId<BioWriteDeviceBusiness, string>, IBioWriteDeviceRepository
    {
        /// <summary>
        /// نقش اقدام به تبدیل بیزینس به دیدی که شخصی آماده سازی میکند
        /// </summary>
        public override IItemAsyncMapper<BioWriteDeviceBusiness, BioWriteDeviceBusiness> Mapper { get { return BioWriteDeviceMapper.Instance; } }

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
        /// A disposed flag belonging only to this class, separate from the base class.
        /// </summary>
        public bool IsDisposed { get; private set; }



        protected override TimingCache<string, BioWriteDeviceBusiness> TimingCache { get; set; }

        public BioWriteDeviceCacheRepository(IBioWriteDeviceRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<string, BioWriteDeviceBusiness>(ContextGuid, Mapper, CachingTime);
        }


        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                // Set before cleanup so repeated calls do nothing even after a failed
                // base.Dispose.
                IsDisposed = true;

                // The repository reference is dropped without disposing it.
                _dbRepository = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// دریافت درخواست بعدی به جهت ارسال به دستگاه
        /// </summary>
        public Task<BioWriteDeviceBusiness> FetchNextForSendAsync(Guid deviceGuid, CancellationToken token, string tranName) =>
         _dbRepository.FetchNextForSendAsync(deviceGuid, token, tranName);
        /// <summary>
        /// Records the device's save response directly in the database; the cached request, if any,
        /// is not refreshed here.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse<BioWriteDeviceCompositeKey> item, CancellationToken token, string tranName) => _dbRepository.SetSaveResult(item, token, tranName);
        /// <summary>
        /// آماده سازی لیستی ازر رکوردها
        /// که باید ارسال شوند
        /// </summary>
        public Task<IEnumerable<BioWriteDeviceModel>> GetAllAync(string contextGuid, CancellationToken token, string tranName) => _dbRepository.GetAllAync(contextGuid, token, tranName);

        private IBioWriteDeviceRepository _dbRepository;
    }
}
