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
    /// کاربر تسویه کننده صندوق
    /// </summary>
    public interface IPardakhtRepository : IEntityRepository<PardakhtBusiness, PardakhtReportBusiness>, PacketParser.Entities.Interfaces.IEditableDelivery, IDisposable
    {
        /// <summary>Each source (ENSource) that occurs at least once among the documents, for the source filter box (033 UcSourceNew).</summary>
        Task<List<ENSource>> GetAllExistingSourceAsync(CancellationToken token, string tranName);
        /// <summary>
        /// واکشی قبض های وصولی
        /// </summary>
        Task<IEnumerable<PardakhtReportBusiness>> GetAllAsync(KhazaneFilter filter, CancellationToken token = default, string tranName = "");

        /// <summary>
        /// تبدیل کد صوری به کد واقعی
        /// </summary>
        Task<Guid> Id2ToGuidAsync(int id2, CancellationToken token = default, string tranName = "");
        /// <summary>
        /// شماره بعدی سند را برمیگرداند
        /// </summary>
        Task<int> NextId2Async(CancellationToken token = default, string tranName = "");
        /// <summary>
        /// دریافت اطلاعات و فاکتورهای تسویه شده مربوطه از بانک
        /// </summary>
        Task<PardakhtBusiness> GetFromDbAsync(Guid guid, CancellationToken token = default, string tranName = "");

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

        #region wtf
        /// <summary>
        /// ذخیره کردن قبض نقدی در صورتی که جزئیات قبض نداشته باشیم
        /// </summary>
        Task<ReturnedSaveFuncInfo> SaveAsync(PardakhtBusiness item, EnSystem system, short tryCount = 0, CancellationToken token = default, string tranName = "");
        #endregion
        /// <summary>
        /// بروز رسانی نام خانوادگی مشتری درسند
        /// </summary>
        Task<ReturnedSaveFuncInfo> UpdateCustomerFullNameAsync(Guid tafsilGuid, string name, System.Threading.CancellationToken token = default, string tranName = "");
    }
}
