using EntityCache.Business;
using PacketParser.BusinessLayer;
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
    /// دریافت‌های نقدی
    /// </summary>
    public interface IReceptionRepository : IEntityRepository<ReceptionBusiness, ReceptionReportBusiness>, PacketParser.Entities.Interfaces.IEditableDelivery, IDisposable
    {
        /// <summary>Each source (ENSource) that occurs at least once among the documents, for the source filter box (033 UcSourceNew).</summary>
        Task<List<ENSource>> GetAllExistingSourceAsync(CancellationToken token, string tranName);
        /// <summary>
        /// شماره بعدی سند را برمیگرداند
        /// </summary>
        Task<int> NextId2Async(CancellationToken token = default, string tranName = "");

        /// <summary>
        /// تبدیل کد صوری به کد واقعی
        /// </summary>
        Task<Guid> Id2ToGuidAsync(int id2, CancellationToken token = default, string tranName = "");

        /// <summary>
        /// واکشی قبض های ثبت شده از بانک
        /// </summary>
        Task<ReceptionBusiness> GetFromDbAsync(Guid guid, OrderBusiness order, EnSystem system, CancellationToken token = default, string tranName = "");

        /// <summary>
        /// واکشی قبض های نقدی مربوط به یک فاکتور
        /// </summary>
        Task<ReceptionBusiness> GetAsync(Guid guid, OrderBusiness order, EnSystem system, CancellationToken token = default, string tranName = "");

        /// <summary>
        /// تنظیم زدن کد نوع تسویه
        /// </summary>
        Task<ReturnedSaveFuncInfo> SetReceptionTypeBySellAsync(List<Guid> lst1, List<Guid> lst2, CancellationToken token = default, string tranName = "");
        

        /// <summary>
        /// Receipt reports that match KhazaneFilter, the same filter type the payment repository
        /// uses. The result is a materialized List, not a lazy sequence.
        /// </summary>
        Task<List<ReceptionReportBusiness>> GetAllAsync(KhazaneFilter filters, CancellationToken token = default, string tranName = "");

        /// <summary>
        /// بازیابی قبض هایی که هنوز به مرکز آناليز ارسال نشده اند
        /// </summary>
        /// <param name="token">حذف یا انصراف</param>
        /// <param name="tranName">نام تراکنش</param>
        Task<List<Guid>> GetNotTransferedAsync(CancellationToken token = default, string tranName = "");

        /// <summary>
        /// بروزرسانی وضعیت انتقال
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="token">حذف یا انصراف</param>
        /// <param name="tranName">نام تراکنش</param>
        Task<ReturnedSaveFuncInfo> UpdateTransferDateAsync(OperationTransfer filter, CancellationToken token = default, string tranName = "");
        
                /// <summary>
        /// بروز رسانی نام خانوادگی مشتری درسند
        /// </summary>
        Task<ReturnedSaveFuncInfo> UpdateCustomerFullNameAsync(Guid tafsilGuid, string name, System.Threading.CancellationToken token = default, string tranName = "");

        
        /// <summary>
        /// بروز رسانی تاریخ معسر
        /// </summary>
        /// <param name="guid"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        Task<ReturnedSaveFuncInfo> UpdateDateMoaserAsync(Guid? guid, CancellationToken token = default, string tranName = "");
    }
}
