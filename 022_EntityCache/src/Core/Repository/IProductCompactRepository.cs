using EntityCache.Business;
using EntityCache.Filters;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Settings.Accounting.UserSettings.Model;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository
{
    /// <summary>
    /// Compact, cache-backed product views used for lookups, bulk price and group edits, and image
    /// housekeeping. The full product record with its details belongs to IProductRepository.
    /// </summary>
    public interface IProductCompactRepository : ICompactRepository<ProductCompactBusiness>, IDisposable
    {
        /// <summary>
        /// دریافت یک مورد
        /// </summary>
        Task<ProductCompactBusiness> GetAsync(Guid? depotGuid, string Code, bool status,
            CancellationToken token = default, string tranName = "");

        /// <summary>
        /// دریافت لیست
        /// </summary>
        Task<List<ProductCompactBusiness>> GetAllAsync(Guid? depotGuid, Guid? guid, Document Type, CancellationToken token,
            ProductCompactFilter filter, string tranName = "");

        /// <summary>
        /// دریافت تعداد موارد مشخصی از کالاها
        /// </summary>
        Task<IEnumerable<ProductCompactBusiness>> GetLast20Async(CancellationToken token = default, string tranName = "");

        /// <summary>
        /// بروزرسانی مجموعه کالاهای فهرست شده با گروه جدید
        /// </summary>
        /// <param name="lstprd">لیست کد کالاهای مربوطه</param>
        /// <param name="groupGuid">کد گروه جدید</param>
        /// <param name="tryCount">تعداد دفعات تلاش</param>
        /// <param name="token">حذف یا انصراف</param>
        /// <param name="tranName">نام تراکنش</param>
        Task<ReturnedSaveFuncInfo> UpdateGroupOfProductsAsync(List<Guid> lstprd, Guid groupGuid, short tryCount = 0,
            CancellationToken token = default, string tranName = "");

        /// <summary>
        /// افزایش قیمت کالاها
        /// </summary>
        /// <param name="sellPrices"></param>
        /// <param name="prdGroupGuid"></param>
        /// <param name="tryCount">تعداد دفعات تلاش</param>
        /// <param name="token">حذف یا انصراف</param>
        /// <param name="tranName">نام تراکنش</param>
        Task<int> IncreasPricesAsync(ProductSetSellPricesIncrease sellPrices, Guid prdGroupGuid, short tryCount = 0,
            CancellationToken token = default, string tranName = "");

        /// <summary>
        /// تنظیم قیمت های فروش
        /// </summary>
        /// <param name="sellPrices">قیمت های فروش</param>
        /// <param name="refrenceId">کد کالای مورد نظر یا کد گروه کالا</param>
        /// <param name="tryCount">تعداد دفعات تلاش</param>
        /// <param name="token">حذف یا انصراف</param>
        /// <param name="tranName">نام تراکنش</param>
        Task<int> SetPricesAsync(ProductSetSellPrices sellPrices, int refrenceId, short tryCount = 0,
            CancellationToken token = default, string tranName = "");

        /// <summary>
        /// بازیابی فیلناو تصاویر به منظور حذف تصاویر استفاده نشده
        /// </summary>
        /// <param name="fileName">نام فایل</param>
        /// <param name="token">حذف یا انصراف</param>
        /// <param name="tranName">نام تراکنش</param>
        Task<ReturnedSaveFuncInfoWithValue<bool>> HasPicImageAsync(string fileName, CancellationToken token = default, string tranName = "");

        /// <summary>
        /// بازیابی فیلناو تصاویر به منظور حذف تصاویر استفاده نشده
        /// </summary>
        /// <param name="fileName">نام فایل</param>
        /// <param name="token">حذف یا انصراف</param>
        /// <param name="tranName">نام تراکنش</param>
        Task<ReturnedSaveFuncInfoWithValue<bool>> HasOtherPicImageAsync(string fileName,
            CancellationToken token = default, string tranName = "");

        /// <summary>
        /// حذف تمام اطلاعات کش شده
        /// </summary>
        void ResetCache(string tranName = "");
        /// <summary>
        /// Variations of the product given by prdGuid, as compact items.
        /// </summary>
        Task<IEnumerable<ProductCompactBusiness>> GetVariationProductAsync(Guid prdGuid,
            CancellationToken token = default, string tranName = "");
        /// <summary>
        /// Lookup by guid scoped to a depot. A null depotGuid means no depot is given, and a null
        /// status means the active flag is not filtered.
        /// </summary>
        Task<ProductCompactBusiness> GetAsync(Guid? depotGuid, Guid guid, bool? status,
            CancellationToken token = default, string tranName = "");
        /// <summary>
        /// Price rows for a product or a group. refId is an int key, the same kind as the
        /// refrenceId in SetPricesAsync, not a guid.
        /// </summary>
        Task<IEnumerable<ProductPriceReportBusiness>> GetAllProductPriceModelAsync(int refId, bool isKardexMeyar,
            CancellationToken token = default, string tranName = "");
        
        /// <summary>
        /// Products whose slug is empty. GetAllEmptySkuOrSlugAsync is the union of this and the
        /// empty sku case.
        /// </summary>
        Task<IEnumerable<ProductCompactBusiness>> GetAllEmptySlugAsync(CancellationToken token = default,string tranName="");
        /// <summary>
        /// واکشی تمامی کالاهای بدون کد شاخص
        /// </summary>
        Task<IEnumerable<ProductCompactBusiness>> GetAllEmptySkuAsync(CancellationToken token = default,string tranName="");
        /// <summary>
        /// واکشی تمامی کالاهای بدون کد شاخص و عنوان خوان
        /// </summary>
        Task<IEnumerable<ProductCompactBusiness>> GetAllEmptySkuOrSlugAsync(CancellationToken token = default,string tranName="");

        /// <summary>
        /// The log of the products sent to the WordPress shop (the product WordPress log window).
        /// </summary>
        Task<IEnumerable<PacketParser.BusinessLayer.Models.WordPressLog.clsProuctWordPressLogModel>> GetAllWordPressLogAsync(CancellationToken token = default, string tranName = "");

        /// <summary>
        /// The products whose parent product's kardex quantity does not match their own (data check 60).
        /// </summary>
        Task<IEnumerable<PacketParser.BusinessLayer.Models.Product.ProductInvalidParentKardexModel>> GetInvalidParentProductKardexAsync(CancellationToken token = default, string tranName = "");

        /// <summary>
        /// واکشی کالا از دیتابیس با فرض حذف شدن از حافظه موقت
        /// </summary>
        Task<ProductCompactBusiness> GetAsync(Guid guid, bool? status,
            CancellationToken token = default, string tranName = "");

        /// <summary>
        /// واکشي تمام کالاهايي که قراره به سيفتي ارسال شوند
        /// تاريخ ارسال آن‌ها نال است
        /// به همراه روابط مورنظر
        /// </summary>
        Task<IEnumerable<ProductCompactBusiness>> GetAllForSendToServerSniftsAsync(CancellationToken token = default,string tranName = "");
        /// <summary>
        /// بررسی موجود بودن لیست کالا در دیتابیس
        /// </summary>
        Task<List<Guid>> CheckExistAsync(List<Guid> lst, CancellationToken token = default, string tranName = "");
        
        /// <summary>
        /// واکشي مدل ساده کالاهايکه به جدول کالا در ایتی ارسال شوند
        /// </summary>
        Task<ProductInfoModel> GetPrdInfoModelAsync(Guid guid,CancellationToken token = default, string tranName = "");
    }
}
