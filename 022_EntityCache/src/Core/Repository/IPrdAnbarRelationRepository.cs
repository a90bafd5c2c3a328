using EntityCache.Business;
using EntityCache.Models.Accounting.Prd;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository
{
    /// <summary>
    /// ارتباط کالا و انبار
    /// </summary>
    public interface IPrdAnbarRelationRepository : INoGuidRepository<PrdAnbarRelationBusiness>, IDisposable
    {
        /// <summary>
        /// بروزرسانی موجودی کالا در انبارها
        /// </summary>
        /// <param name="productsChanges"></param>
        /// <param name="rollback">
        /// بودن باشد به منظور برگشت عملیات است token اگر
        /// </param>
        /// <param name="tryCount">تعدا دفعات تلاش</param>
        /// <param name="token">حذف یا انصراف</param>
        /// <param name="tranName">نام تراکنش</param>
        Task<ReturnedSaveFuncInfo> UpdateAccountAsync(ProductsChanges productsChanges, bool rollback = false, short tryCount = 0, CancellationToken token = default, string tranName="");

        /// <summary>
        /// حذف ارتباط یک یا مجموعه ای از کالا به تمام انبارها
        /// </summary>
        /// <param name="prdGuids">لیست کد های کالا</param>
        /// <param name="tryCount">تعداد دفعات تلاش</param>
        /// <param name="token">حذف یا انصراف</param>
        /// <param name="tranName">نام تراکنش</param>
        /// <returns></returns>
        Task<ReturnedSaveFuncInfo> RemoveAnbarRelationsAsync(IEnumerable<Guid> prdGuids, short tryCount = 0, CancellationToken token = default, string tranName = "");

        /// <summary>
        /// بدست آوردن ارتباط بین کالا و انبارهای مربوطه
        /// </summary>
        /// <param name="prdGuid">کد کالا</param>
        /// <param name="dptGuid">کد انبار</param>
        /// <param name="token">حذف یا انصراف</param>
        /// <param name="tranName">نام تراکنش</param>
        Task<List<PrdAnbarRelationBusiness>> GetAnbarRelationsAsync(Guid? prdGuid, Guid? dptGuid, CancellationToken token = default, string tranName = "");

        /// <summary>
        /// بروز رسانی انبار های مربوط به یک محصول
        /// </summary>
        /// <param name="item">آبجکت کالا به انبار</param>
        /// <param name="updateAmount">
        /// برای فعال یا غیر فعال کردن بروزرسانی موجودی
        /// </param>
        /// <param name="tryCount">تعداد دفعات تلاش</param>
        /// <param name="token">حذف یا انصراف</param>
        /// <param name="tranName">نام تراکنش</param>
        Task<ReturnedSaveFuncInfo> SaveAsync(PrdAnbarRelationBusiness item, bool updateAmount = true, short tryCount = 0, CancellationToken token = default, string tranName="");
        
        /// <summary>
        /// بروز رسانی انبار های مربوط به یک محصول
        /// </summary>
        /// <param name="items">آبجکت کالا به انبار</param>
        /// <param name="updateAmount">
        /// برای فعال یا غیر فعال کردن بروزرسانی موجودی
        /// </param>
        /// <param name="tryCount">تعداد دفعات تلاش</param>
        /// <param name="token">حذف یا انصراف</param>
        /// <param name="tranName">نام تراکنش</param>
        Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PrdAnbarRelationBusiness> items, bool updateAmount = true, short tryCount = 0, CancellationToken token = default, string tranName = "");

        /// <summary>
        /// واکشی همزمان تمام حداقل و حداکثر سفارش
        /// </summary>
        /// <param name="token">حذف یا انصراف</param>
        /// <param name="tranName">نام تراکنش</param>
        Task<IEnumerable<ProductOrderPointModel>> GetAllProductOrderpointsAsync(CancellationToken token = default, string tranName = "");

        /// <summary>
        /// واکشی مجموع تمام کالاهای منفی
        /// </summary>
        Task<decimal> GetNegativeAmountAsync(CancellationToken token = default, string tranName = "");

        /// <summary>
        /// واکشی مجموع تمام کالاهای مثبت
        /// </summary>
        Task<decimal> GetPositiveAmountAsync(CancellationToken token = default, string tranName = "");
    }
}
