using EntityCache.Business.Attendance;
using EntityCache.Core;
using EntityCache.Core.Repository.Attendance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Attendance
{
    /// <summary>
    /// گروه های اختصاصی
    /// </summary>
    public class PersonGroupCacheRepository : IPersonGroupRepository
    {
        #region Properties

        /// <summary>
        /// Context is never assigned in the shown constructor, so it stays null.
        /// </summary>
        public WebContextHolder Context { get; }
        /// <summary>
        /// Every member of this class forwards to this repository; nothing is held in a cache in
        /// this class.
        /// </summary>
        protected IPersonGroupRepository DbRepository { get; set; }

        #endregion

        /// <summary>
        /// ساختار کلاس کش گروه اختصاصی افراد
        /// </summary>
        /// <param name="dbRepository">ریپاتری مربوط به دیتابیس</param>
        /// <param name="cachingTime">زمان کش شدن</param>
        public PersonGroupCacheRepository(IPersonGroupRepository dbRepository, int cachingTime)
        {
            // cachingTime is accepted to match the other cache constructors but is not used,
            // because this class keeps no timing cache.
            DbRepository = dbRepository;
        }



        /// <summary>
        /// تعداد رکوردهای شماره گروه
        /// </summary>
        /// <param name="ID">شماره گروه</param>
        /// <param name="tranName">نام تراکنش</param>
        /// <param name="token">تاییدیه توقف</param>
        /// <returns>تعداد</returns>
        public async Task<int> CountGroupIDAsync(short ID, string tranName, CancellationToken token) => await DbRepository.CountGroupIDAsync(ID, tranName, token);


        /// <summary>
        /// دریافت یک رکورد از پایگاه داده
        /// </summary>
        /// <param name="pId">شناسه اصلی</param>
        /// <param name="tranName">نام تراکنش</param>
        /// <param name="token">تاییدیه توقف</param>
        /// <returns>مقدار بازگشتی</returns>
        public async Task<PersonGroupBusiness> GetAsync(short pId, string tranName, CancellationToken token) => await DbRepository.GetAsync(pId, tranName, token);


        /// <summary>
        /// حذف یک محدوده از رکوردهای مشخص شده در پایگاه داده
        /// </summary>
        /// <param name="items">لیست شناسه ها</param>
        /// <param name="tranName">نام تراکنش</param>
        /// <param name="token">تاییدیه توقف</param>
        /// <returns>کد و تعداد اطلاعات ذخیره شده در پایگاه داده</returns>
        public async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, CancellationToken token, string tranName) => await DbRepository.DeleteRangeAsync(items, 10, token, tranName);


        /// <summary>
        /// حذف رکورد از پایگاه داده
        /// </summary>
        /// <param name="guid">شناسه اصلی</param>
        /// <param name="token">تاییدیه توقف</param>
        /// <param name="tranName">نام تراکنش</param>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, CancellationToken token, string tranName) => await DbRepository.RemoveAsync(guid, token, tranName);


        /// <summary>
        /// دریافت یک رکورد منفرد از پایگاه داده
        /// </summary>
        /// <param name="guid">شناسه اصلی</param>
        /// <param name="token">تاییدیه توقف</param>
        /// <param name="tranName">نام تراکنش</param>
        /// <returns>مقدار بازگشتی تابع</returns>
        public async Task<PersonGroupBusiness> GetAsync(Guid guid, CancellationToken token, string tranName) => await DbRepository.GetAsync(guid, token, tranName);


        /// <summary>
        /// دریافت یک رکورد منفرد از پایگاه داده بدون آنکه مقدار کش خوانده شود
        /// </summary>
        /// <param name="guid">شناسه اصلی</param>
        /// <param name="token">تاییدیه توقف</param>
        /// <param name="tranName">نام تراکنش</param>
        public async Task<PersonGroupBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName) => await DbRepository.GetFromDatabaseAsync(guid, token, tranName);


        /// <summary>
        /// دریافت لیست رکوردهای اختصاصی
        /// </summary>
        /// <param name="status">مقدار وضعیت مورد نظر</param>
        /// <param name="token">تاییدیه توقف</param>
        /// <param name="tranName">نام تراکنش</param>
        /// <returns>مجموعه اطلاعات</returns>
        public async Task<IEnumerable<PersonGroupBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName) => await DbRepository.GetAllAsync(status, token, tranName);


        /// <summary>
        /// تعداد رکوردهای وضعیت
        /// </summary>
        /// <param name="status">وضعیت</param>
        /// <param name="token">تاییدیه توقف</param>
        /// <param name="tranName">نام تراکنش</param>
        /// <returns>تعداد</returns>
        public async Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName) =>
            await DbRepository.DbCountAsync(status, token, tranName);


        /// <summary>
        /// ذخیره سازی یک رکورد
        /// </summary>
        /// <param name="item">اطلاعات مورد نظر</param>
        /// <param name="token">تاییدیه توقف</param>
        /// <param name="tranName">نام تراکنش</param>
        /// <returns>مقدار بازگشتی تابع</returns>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(PersonGroupBusiness item, CancellationToken token, string tranName) => await DbRepository.SaveAsync(item, token, tranName);


        /// <summary>
        /// ذخیره سازی محدوده ای از اطلاعات
        /// </summary>
        /// <param name="items">مجموعه اطلاعات</param>
        /// <param name="token">تاییدیه توقف</param>
        /// <param name="tranName">نام تراکنش</param>
        /// <returns>مقدار بازگشتی تابع</returns>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PersonGroupBusiness> items, CancellationToken token, string tranName) => await DbRepository.SaveRangeAsync(items, token, tranName);


        /// <summary>
        /// دریافت همه اطلاعات
        /// </summary>
        /// <param name="token">تاییدیه توقف</param>
        /// <param name="tranName">نام تراکنش</param>
        /// <returns>مقدار بازگشتی تابع</returns>
        public async Task<IEnumerable<PersonGroupBusiness>> GetAllAsync(CancellationToken token, string tranName) => await DbRepository.GetAllAsync(token, tranName);


        #region ICachableRepository

        // The forms of the general repository contract (with a try count) forward the same way.
        public Task<ReturnedSaveFuncInfo> SaveAsync(PersonGroupBusiness item, short tryCount, CancellationToken token, string tranName) => DbRepository.SaveAsync(item, tryCount, token, tranName);
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PersonGroupBusiness> items, short tryCount, CancellationToken token, string tranName) => DbRepository.SaveRangeAsync(items, tryCount, token, tranName);
        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName) => DbRepository.DeleteRangeAsync(items, tryCount, token, tranName);
        public PersonGroupBusiness Get(Guid guid, CancellationToken token, string tranName) => DbRepository.Get(guid, token, tranName);
        public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName) => DbRepository.KeepRangeAsync(items, tryCount, token, tranName);
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName) => DbRepository.RemoveAsync(guid, tryCount, token, tranName);

        /// <summary>
        /// Dispose disposes the database repository it was given and has no guard; a second call
        /// disposes it again, and a null repository throws NullReferenceException.
        /// </summary>
        public void Dispose() => DbRepository.Dispose();

        #endregion
    }
}
