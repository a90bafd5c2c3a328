using EntityCache.Business.Global.Tasks;
using EntityCache.Core;
using EntityCache.Core.Repository.Global.Tasks;
using EntityCache.Mapping.Global.Tasks;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Global.Tasks
{
    /// <summary>
    /// Cache for task records keyed by Guid. Caching can be switched off through cachingEnable.
    /// </summary>
    public class TaskCacheRepository : CacheRepository<TaskBusiness>, ITaskRepository
    {
        public override IItemAsyncMapper<TaskBusiness, TaskBusiness> Mapper
        { get { return TaskMapper.Instance; } }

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

        protected override TimingCache<Guid, TaskBusiness> TimingCache { get; set; }

        public TaskCacheRepository(ITaskRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, TaskBusiness>(ContextGuid, Mapper, CachingTime);
        }

        private ITaskRepository _dbRepository;

        /// <summary>
        /// This class keeps its own disposed flag beside the base IsDisposed, so a second Dispose
        /// call returns early even before the base flag is set.
        /// </summary>
        private bool _isDisposed;
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                // The flag is set before any cleanup, so an exception later in this method still
                // marks the object as disposed and it is not cleaned up twice.
                _isDisposed = true;

                // Unlike the barcode and delivery status wrappers, this class disposes the
                // database repository it was given, so that repository must not be shared with
                // another owner.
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
        /// Throws ObjectDisposedException once the base reports disposal, instead of failing on a
        /// null _dbRepository.
        /// </summary>
        public Task<int> GetNextId2Async(CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            try
            {
                return _dbRepository.GetNextId2Async(token, tranName);
            }
            catch (Exception ex)
            {
                // Synchronous exceptions are logged and rethrown; exceptions inside the returned
                // task reach the caller unlogged.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

    }
}
