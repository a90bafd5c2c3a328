using EntityCache.Business;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository
{
    public interface IProductRepository : IDetailRepository<ProductBusiness>, PacketParser.Entities.Interfaces.IEditableDelivery, IDisposable
    {
        /// <summary>
        /// اینزرت و آپدیت در صورت وجود
        /// </summary>
        Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<WebProduct> items, CancellationToken token = default, string tranName = "");

        /// <summary>
        /// بروز رسانی وضعیت سرور تحت وب کالاها و خدمات
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="status"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status,
            CancellationToken token = default, string tranName = "");

        
        
        /// <summary>
        /// بروز رسانی زمان ارسال کالا به سیفت
        /// </summary>
        Task<ReturnedSaveFuncInfo> UpdateSendToServerDateAsync(Guid guid, CancellationToken token = default, string tranName = "");
        /// <summary>
        /// بازسازی تمام کدهای کالایی
        /// </summary>
        Task<ReturnedSaveFuncInfo> ReNewAllCodesAsync(CancellationToken token = default, string tranName = "");
        /// <summary>
        /// بازسازی کدهای خالی
        /// </summary>
        Task<ReturnedSaveFuncInfo> ReNewEmptyCodesAsync(CancellationToken token = default, string tranName = "");
        /// <summary>
        /// بروزرسانی قیمت کالا
        /// </summary>
        Task<ReturnedSaveFuncInfo> UpdateRegularPriceAsync(EnPriceType priceType, CancellationToken token = default, string tranName = "");
        /// <summary>
        /// واکشی کالا از دیتابیس
        /// </summary>
        Task<ProductBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token = default, string tranName = "");
        /// <summary>
        /// Next product code under a default group. suggestionMode picks how the code is suggested.
        /// Save the product in the same transaction as this call to keep codes unique.
        /// </summary>
        Task<long> GetNextCodeAsync(Guid defGroupGuid, EnSuggestionType suggestionMode, CancellationToken token = default, string tranName = "");
        /// <summary>
        /// Loads every product as full business objects. This can be large, and the compact
        /// repository is the lighter path for lists.
        /// </summary>
        Task<List<ProductBusiness>> GetAllAsync(CancellationToken token = default, string tranName = "");
        /// <summary>
        /// Lookup by the string idProduct field, which is separate from the guid key and from sku
        /// or slug.
        /// </summary>
        Task<ProductBusiness> GetByIdProductAsync(string idProduct, CancellationToken token = default, string tranName = "");
        /// <summary>
        /// Clears cached products. Reads after external writes need this, or they may return stale
        /// entries.
        /// </summary>
        void ResetCache(CancellationToken token = default, string tranName = "");
        /// <summary>
        /// Variations of prdGuid as full business objects, the same selection as the compact
        /// version of this call.
        /// </summary>
        Task<List<PacketParser.BusinessLayer.Models.Product.ProductGroupConflictModel>> GetAllProductGroupConflictAsync(CancellationToken token = default, string tranName = "");
        Task<List<ProductBusiness>> GetVariationProductAsync(Guid prdGuid, CancellationToken token = default, string tranName = "");
        /// <summary>
        /// Lookup by sku. Products with no sku cannot be found this way. GetAllEmptySkuAsync lists
        /// them.
        /// </summary>
        Task<ProductBusiness> GetBySkuAsync(string sku, CancellationToken token = default, string tranName = "");
        /// <summary>
        /// Lookup by slug. Products with an empty slug cannot be found this way.
        /// GetAllEmptySlugAsync lists them.
        /// </summary>
        Task<ProductBusiness> GetBySlugAsync(string slug, CancellationToken token = default, string tranName = "");
        /// <summary>
        /// Lookup by the mapping key an outside list gives a product (MappId); an empty key finds none.
        /// </summary>
        Task<ProductBusiness> GetByMappedIdAsync(string mappedId, CancellationToken token = default, string tranName = "");
        /// <summary>
        /// تغییر درصد مالیات و عوارض تجمیعی برای یک مجموعه کالایی
        /// </summary>
        /// <param name="productGuidList">لیست شناسه منحصر به فرد کالاها</param>
        /// <param name="taxPercent">مقدار درصد مالیات</param>
        /// <param name="avarezPercent">مقدار درصد عوارض</param>
        /// <param name="token">حذف یا انصراف</param>
        /// <param name="tranName">نام تراکنش</param>
        Task<ReturnedSaveFuncInfo> ChangeTaxPercentAsync(IEnumerable<Guid> productGuidList, decimal taxPercent, decimal avarezPercent,
            CancellationToken token = default(CancellationToken), string tranName = "");

        /// <summary>
        /// واکشی کالاها برای مناسب سازی صفحات وب
        /// </summary>
        /// <param name="mode">نحوه رفتار</param>
        /// <param name="count">تعداد</param>
        /// <param name="token">حذف یا انصراف</param>
        /// <param name="tranName">نام تراکنش</param>
        Task<HashSet<Guid>> GetAllForIndexingAsync(EnProductIndex mode, int count, CancellationToken token = default,
            string tranName = "");

        /// <summary>
        /// واکشی کالاها برای مناسب سازی صفحات وب
        /// </summary>
        /// <param name="guids">لیست کد ها</param>
        /// <param name="token">حذف یا انصراف</param>
        /// <param name="tranName">نام تراکنش</param>
        Task<IEnumerable<ProductForIndexingModel>> GetAllForIndexingAsync(HashSet<Guid> guids,
            CancellationToken token = default, string tranName = "");
        
               /// <summary>
        /// واکشی کالاها برای مناسب سازی صفحات وب
        /// </summary>
        /// <param name="filter">فیلتر مدل ورودی</param>
        /// <param name="token">حذف یا انصراف</param>
        /// <param name="tranName">نام تراکنش</param>
        Task<IEnumerable<ProductReportBusiness>> GetAllWebProductsAsync(ProductBusiness filter,
            CancellationToken token = default, string tranName = "");
        
        /// <summary>
        /// بروزرسانی نحوه ایندکس شدن کالا
        /// </summary>
        /// <param name="guids">لیست کد ها</param>
        /// <param name="mode">نحوه رفتار</param>
        /// <param name="token">حذف یا انصراف</param>
        /// <param name="tranName">نام تراکنش</param>
        Task<ReturnedSaveFuncInfo> UpdateIndexTypeAsync(HashSet<Guid> guids, EnProductIndex mode,
            CancellationToken token = default, string tranName = "");
        
        /// <summary>
        /// واکشی کالاها به همراه تخفیف مجاز
        /// <param name="KardexStandard">آیا تخفیف های دیگر وفادایت هم لحاظ شوند؟</param>
        /// </summary>
        Task<IEnumerable<ProductDiscountModel>> GetAllDiscountModelAsync(bool KardexStandard, CancellationToken token = default, string tranName = "");
        
        /// <summary>
        /// بروزرسانی درصدهای تخفیف کالاها
        ///<param name="changes">بجای نام محصول فقط از کد آن استفاده کنید</param>
        /// </summary>
        Task<ReturnedSaveFuncInfo> UpdateDiscountPercentAsync(List<Tuple<Guid, decimal>> changes,
            CancellationToken token = default, string tranName = "");
        /// <summary>
        /// bروز رسانی وضعیت محصول فعال یا غیر فعال
        /// </summary>
        Task<ReturnedSaveFuncInfo> UpdateStatusAsync(Guid guid,bool newStatus,
            CancellationToken token = default, string tranName = "");
    }
}
