using EntityCache.Business.Attendance;
using EntityCache.Core.Repository.Attendance;
using EntityCache.Mapping.Attandance;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Attendance
{
    /// <summary>
    /// Cache for attendance person records keyed by Guid. Both status and modified stamps are kept.
    /// </summary>
    public class AttPersonCacheRepository : CacheRepository<AttPersonBusiness>, IAttPersonRepository
    {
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
        /// نقش اقدام به تبدیل بیزینس به دیدی که شخصی آماده سازی میکند
        /// </summary>
        public override IItemAsyncMapper<AttPersonBusiness, AttPersonBusiness> Mapper => AttPersonMapper.Instance;

        protected override TimingCache<Guid, AttPersonBusiness> TimingCache { get; set; }

        public AttPersonCacheRepository(IAttPersonRepository dbRepository, int CachingTime, bool cachingEnable = true)
            : base(dbRepository, CachingTime, cachingEnable)
        {
            // A failure while building the timing cache is logged and swallowed, leaving
            // TimingCache null on a constructed object; Dispose copes with that through the
            // null-conditional call.
            try
            {
                _depRepository = dbRepository;
                TimingCache = new TimingCache<Guid, AttPersonBusiness>(ContextGuid, Mapper, CachingTime);

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                // The database repository is disposed here, so it must not be shared with other
                // owners.
                _depRepository?.Dispose();
                _depRepository = null;

                // The timing cache is disposed and cleared before base.Dispose runs, so the base
                // cleanup sees a null TimingCache.
                TimingCache?.Dispose();
                TimingCache = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }


        /// <summary>
        /// Counts the persons in one department directly in the database; cached entries are not
        /// counted.
        /// </summary>
        public Task<int> CountInDepartmentAsync(Guid departmentGuid, CancellationToken token, string tranName) =>
            _depRepository.CountInDepartmentAsync(departmentGuid, token, tranName);

        private IAttPersonRepository _depRepository;
    }
}
