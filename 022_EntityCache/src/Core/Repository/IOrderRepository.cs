using EntityCache.Business;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Filters;

namespace EntityCache.Core.Repository
{
    /// <summary>
    /// فاکتورهای فروش
    /// </summary>
    public interface IOrderRepository : IEntityRepository<OrderBusiness, OrderReportBusiness>, PacketParser.Entities.Interfaces.IEditableDelivery, IDisposable
    {
        /// <summary>Each source (ENSource) that occurs at least once among the documents, for the source filter box (033 UcSourceNew).</summary>
        Task<List<ENSource>> GetAllExistingSourceAsync(CancellationToken token, string tranName);
        /// <summary>
        /// پس از انتقال جزئیات فاکتور جدید باید آنرا از سرور گرفت و خود سند ساخت
        /// در این متد نوع سند هم مشخص میشود
        /// </summary>
        Task<Guid> GetById2Async(bool? status, CancellationToken token = default, string tranName = "", int id2 = 0, Document factorType = Document.NullFactor);

        /// <summary>
        /// شماره بعدی سند را برمیگرداند
        /// </summary>
        Task<int> NextId2Async(Document factorType, bool? status, CancellationToken token = default, string tranName = "");
        
        /// <summary>
        /// این فاکتور را ارسال کرده است
        /// </summary>
        Task<bool> CustomerIsSend(Guid guid, CancellationToken token = default, string tranName = "");
        
        /// <summary>
        /// فاکتورهای فعال فروش، برگشت از فروش و خرید که معین آنها زیر یکی از این حساب های کل است (مغایرت 50)
        /// </summary>
        Task<List<OrderReportBusiness>> GetAllMoghayerat50Async(List<Guid> kolGuidList, CancellationToken token = default, string tranName = "");

        /// <summary>
        /// لیست تمام فاکتورهای فروش و برگشت از فروش
        /// </summary>
        Task<IEnumerable<OrderReportBusiness>> GetAllAsync(OrderFilter filter, CancellationToken token = default, string tranName = "");
        /// <summary>
        /// فاکتو با کد مورد نظر
        /// </summary>
        Task<OrderBusiness> GetAsyncByReceptionGuidAsync(Guid receptionGuid, CancellationToken token = default, string tranName = "");
        /// <summary>
        /// فاکتو با کد مورد نظر
        /// </summary>
        Task<OrderBusiness> GetAsyncByPardakhtGuidAsync(Guid pardakhtGuid, CancellationToken token = default, string tranName = "");
        /// <summary>
        /// این متد فاکتور را از دیتابیس میخواند
        /// اگر فاکتور در بانک ذخیره یده باشد که ذخیره میشود
        /// </summary>
        Task<OrderBusiness> GetFromDbAsync(Guid guid, Document factorType = Document.NullFactor, CancellationToken token = default, string tranName = "");
        /// <summary>
        /// این متدها به منظور سرچ در ماژول لیست فاکتورها استفاده میشوند
        /// <param name="search">متن جستجو</param>
        /// <param name="tasvieshode">
        /// -1 همه
        /// 0 تسویه نشده
        /// 1 تسویه شده
        /// </param>
        /// <param name="printshode">
        /// -1 همه
        /// 0 چاپ نشده
        /// 1 چاپ شده
        /// </param>
        /// <param name="status">فاکتورهای فعال و غیر فعال</param>
        /// </summary>
        Task<IEnumerable<OrderBusiness>> GetAllAsyncSearchAsync(string search, CancellationToken token = default,short tasvieshode =-1,short printshode =-1, bool? status =true, string tranName = "");

        /// <summary>
        /// محاسبه مجموع فاکتورهای فروش
        /// <param name="tafsilGuid">کد حسابی که فاکتورها به نام او هستند</param>
        /// <param name="date">تاریخ فاکتورها</param>
        /// <param name="orderType">نوع فاکتور</param>
        /// </summary>
        Task<decimal> TotalSumOfSales(Guid tafsilGuid,DateTime date, Document orderType, CancellationToken token = default, string tranName = "");

        /// <summary>
        /// Repository جزئیات فاکتور
        /// </summary>
        IOrderDetailRepository OrderDetailRepo { get; }

        /// <summary>
        /// حذف فاکتور
        /// </summary>
        /// <param name="item"></param>
        Task<ReturnedSaveFuncInfo> RemoveAsync(OrderBusiness item, CancellationToken token = default, string tranName = "");

        /// <summary>
        /// افزایش تعداد دفعات چاپ
        /// </summary>
        Task<ReturnedSaveFuncInfo> SetPrintCountAsync(OrderBusiness item, DateTime dateM, CancellationToken token = default, string tranName = "");

        /// <summary>
        /// بروزرسانی نام مشتری
        /// </summary>
        Task<ReturnedSaveFuncInfo> UpdateCustomerNameAsync(OrderBusiness item, string name, CancellationToken token = default, string tranName = "");

        /// <summary>
        /// مرتب کردن کارهای سند فاکتور
        /// </summary>
        Task<ReturnedSaveFuncInfo> OrderSortAsync(Document orderType, CancellationToken token = default, string tranName = "");
        
        /// <summary>
        /// واکشی اطلاعات فاکتور
        /// </summary>
        Task<OrderBusiness> GetAsync(Guid guid, Document factorType = Document.NullFactor, CancellationToken token = default, string tranName = "");

        /// <summary>
        /// واکشی اطلاعات فاکتور قبلی
        /// </summary>
        /// <param name="factorType">نوع فاکتور</param>
        /// <param name="guid">کد فاکتور فعلی</param>
        /// <param name="cashierGuid">کد صندوق</param>
        /// <param name="token">حذف یا انصراف</param>
        /// <param name="tranName">نام تراکنش</param>
        Task<OrderBusiness> GetPreviewsOrderAsync(Document factorType, Guid guid, Guid? cashierGuid = null, CancellationToken token = default, string tranName = "");

        /// <summary>
        /// واکشی اطلاعات فاکتور بعدی
        /// </summary>
        /// <param name="factorType">نوع فاکتور</param>
        /// <param name="guid">کد فاکتور فعلی</param>
        /// <param name="cashierGuid">کد صندوق</param>
        /// <param name="token">حذف یا انصراف</param>
        /// <param name="tranName">نام تراکنش</param>
        Task<OrderBusiness> GetNextOrderAsync(Document factorType, Guid guid, Guid? cashierGuid = null, CancellationToken token = default, string tranName = "");

        /// <summary>
        /// واکشی اولین فاکتور این تاریخ
        /// </summary>
        /// <param name="factorType">نوع فاکتور</param>
        /// <param name="date">تاریخ مورد نظر</param>
        /// <param name="cashierGuid">کد صندوق</param>
        /// <param name="token">حذف یا انصراف</param>
        /// <param name="tranName">نام تراکنش</param>
        Task<OrderBusiness> GetFirstOrderAsync(Document factorType, DateTime date, Guid? cashierGuid = null, CancellationToken token = default, string tranName = "");

        /// <summary>
        /// واکشی اخرین فاکتور این تاریخ
        /// </summary>
        /// <param name="factorType">نوع فاکتور</param>
        /// <param name="date">تاریخ مورد نظر</param>
        /// <param name="cashierGuid">کد صندوق</param>
        /// <param name="token">حذف یا انصراف</param>
        /// <param name="tranName">نام تراکنش</param>
        Task<OrderBusiness> GetLastOrderAsync(Document factorType, DateTime date, Guid? cashierGuid = null, CancellationToken token = default, string tranName = "");

        /// <summary>
        /// بازيابي فاکتورهايي که هنوز به مرکز آناليز نشده است
        /// </summary>
        /// <param name="factorType">نوع سند</param>
        /// <param name="token">حذف یا انصراف</param>
        /// <param name="tranName">نام تراکنش</param>
        Task<List<Guid>> GetNotTransferedAsync(Document factorType, CancellationToken token = default, string tranName = "");

        /// <summary>
        /// بروزرسانی وضعیت انتقال
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="token">حذف یا انصراف</param>
        /// <param name="tranName">نام تراکنش</param>
        Task<ReturnedSaveFuncInfo> UpdateTransferDateAsync(OperationTransfer filter, CancellationToken token = default, string tranName = "");
        
        /// <summary>
        /// بدست آوردن شمارنده بعدی پشتیبان
        /// در اصل همان شماره فاکتور برای هر ایستگاه
        /// </summary>
        Task<int> NextAttachmentNoAsync(CancellationToken token = default, string tranName = "");

        /// <summary>
        /// بروزرسانی شماره پشتیبان
        /// </summary>
        Task<ReturnedSaveFuncInfo> UpdateAttachmentNoAsync(Guid orderGuid, int attachmentNo, CancellationToken token = default, string tranName = "");
        /// <summary>
        /// Takes the guid of a single invoice line and returns one depot guid, so each detail row
        /// is tied to at most one depot. Callers that need stock movement for a line should resolve
        /// the depot here rather than through the invoice header. The same token and transaction
        /// name pattern as the rest of the contract applies, so it can run inside an open
        /// transaction.
        /// </summary>
        Task<Guid> GetDepotGuidAsync(Guid detailGuid, CancellationToken token = default, string tranName = "");

        /// <summary>
        /// بدست آوردن آخرین فاکتور فروش
        /// </summary>
        ///<param name="tafsilGuid">کد حسابی که فاکتور به نام ایشان ثبت شده است</param>
        /// <param name="orderType">نوع سند باید از جنس فاکتورهای فروش باشند</param>
        Task<OrderReportBusiness> GetLastOrderByTafsilGuidAsync(Guid tafsilGuid, Document orderType, System.Threading.CancellationToken token = default, string tranName = "");

        /// <summary>
        /// واکشی شماره بعدی فاکتور روزانه
        /// </summary>
        Task<short> GetNextDailyFactorNoAsync(DateTime dateM, CancellationToken token = default, string tranName = "");

        /// <summary>
        /// بازیابی تمام فاکتورهای پرداخت نشده یک مشتری تا تاریخ مشخص
        /// </summary>
        /// <returns>لیست فاکوترهای پرداخت نشده تا تاریخ مشخص</returns>
        Task<IEnumerable<OrderNotPayedViewModel>> GetAllOrderNotPayedAsync(DateTime orderDate, Guid tafsilGuid, Guid orderGuid, CancellationToken token, string tranName = "");

        /// <summary>
        /// واخشی مجموع مبالغ فاکتور های بازاریابها
        /// </summary>
        Task<decimal> GetVisitorSumPriceAsync(OrderFilter filter, CancellationToken token, string tranName = "");

        /// <summary>
        /// بروز رسانی برای زمانی که سند صادر شده تغییر کند
        /// </summary>
        Task<ReturnedSaveFuncInfo> UpdateSanadAffectiveAsync(bool value, CancellationToken token = default, string tranName = "");

        /// <summary>
        /// بروز رسانی نام خانوادگی مشتری درسند
        /// </summary>
        Task<ReturnedSaveFuncInfo> UpdateCustomerFullNameAsync(Guid tafsilGuid, string name, System.Threading.CancellationToken token = default, string tranName = "");


        /// <summary>
        /// لیست فاکتورها به انضمام جزئیات
        /// </summary>
        /// <param name="serial"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        Task<IEnumerable<OrderDetailSerialModel>> GetAllDetailSerialAsync(string serial, CancellationToken token = default, string tranName = "");
        /// <summary>
        /// بروز رسانی تاریخ معسر
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        Task<ReturnedSaveFuncInfo> UpdateDateMoaserAsync(Guid? guid, CancellationToken token = default, string tranName = "");
        /// <summary>
        /// بروزرسانی تاثیر پذیری کارت انبار
        /// </summary>
        Task<ReturnedSaveFuncInfo> UpdateKardexAffectiveAsync(Document factorType, bool kardexAffective, CancellationToken token = default, string tranName = "");
        /// <summary>
        /// بدست آوردن اطلاعات وضعیت ارسال فاکتور به ایتی
        /// </summary>
        /// <returns></returns>
        Task<IEnumerable<OrderTtmsReport>> GetOrderTtmsReportAsync(List<Guid> orderGuidList, CancellationToken token = default, string tranName = "");
        /// <summary>
        /// بدست آوردن کد در خروجی ایتی
        /// </summary>
        Task<OrderReportBusiness> GetReportById2Async(int id2, Document type, bool status, CancellationToken token = default, string tranName = "");
        /// <summary>
        /// ثبت نتیجه ارسال فاکتور به سامانه مودیان روی فاکتور (وضعیت، شماره مرجع، خطا، تاریخ ارسال)
        /// </summary>
        Task<ReturnedSaveFuncInfo> SetTaxResultAsync(PacketParser.EventArgs.TaxService.TaxInvoiceResultEventArgs result, CancellationToken token, string tranName);
    }
}
