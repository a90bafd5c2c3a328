using EntityCache.Business.Attendance;
using EntityCache.Core.Repository.Attendance;
using EntityCache.Mapping.BusinessMappers.Attendance;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Attendance
{
    /// <summary>
    /// Department cache built on the synchronising base class and keyed by Guid. Records carry
    /// status and modified stamps.
    /// </summary>
    public class AttDepartmentCacheRepository : SyncCacheRepository<AttDepartmentBusiness>, IAttDepartmentRepository
    {
        public override IItemAsyncMapper<AttDepartmentBusiness, AttDepartmentBusiness> Mapper
        { get { return AttDepartmentMapper.Instance; } }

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

        protected override TimingCache<Guid, AttDepartmentBusiness> TimingCache { get; set; }

        public AttDepartmentCacheRepository(IAttDepartmentRepository dbRepo, int CachingTime, bool cachingEnable = true)
            : base(dbRepo, CachingTime, cachingEnable)
        {
            _dbRepo = dbRepo;
            // The timing cache is created after the base constructor so it can use ContextGuid and
            // Mapper.
            TimingCache = new TimingCache<Guid, AttDepartmentBusiness>(ContextGuid, Mapper, CachingTime);
        }

        public override void Dispose()
        {
            try
            {
                // Relies on the base IsDisposed flag; this method does not set that flag itself
                // before calling base.Dispose.
                if (IsDisposed)
                    return;

                // The repository reference is dropped without disposing it.
                _dbRepo = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Looks a department up by name straight from the database; the result is not added to the
        /// timing cache.
        /// </summary>
        public Task<AttDepartmentBusiness> GetAsync(string name, CancellationToken token, string tranName) => _dbRepo.GetAsync(name, token, tranName);

        private IAttDepartmentRepository _dbRepo;
    }
}
