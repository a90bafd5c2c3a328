using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs.TaxService;

namespace PacketParser.TaxService
{
    /// <summary>
    /// A connection to the tax portal, bound to one department and one user, that signals its own
    /// disposal.
    /// </summary>
    public interface ITaxApiConnection : INpDisposable
    {
        /// <summary>
        /// Raised on disposal with the sender and a string, so holders can drop their references.
        /// </summary>
        event Action<object, string> OnDisposed;
        WebDepartment DepInfo { get; }
        WebUser UserInfo { get; }
        /// <summary>
        /// کد کلاینت درگاه
        /// </summary>
        string TaxClientId { get; }
        /// <summary>
        /// برای توقف دستورات
        /// </summary>
        CancellationToken Token { get; }
        /// <summary>
        /// رهگیری فاکتور در سازمان مالیاتی
        /// </summary>
        /// <param name="tracking"></param>
        /// <param name="connection"></param>
        /// <returns></returns>
        Task<ReturnedSaveFuncInfoWithValue<TaxInvoiceTrackingEventArgs>> TrackingOrderAsync(InvoiceTrackingEventArgs tracking, ConnectionData connection);
        /// <summary>
        /// ارسال سفارش به درگاه مالیاتی با فرمت سازمان مالیاتی
        /// </summary>
        /// <param name="order"></param>
        /// <param name="orderId">شماره سفارش ارسالی به سازمان مالیاتی</param>
        /// <returns></returns>
        Task<ReturnedSaveFuncInfoWithValue<TaxInvoiceResultEventArgs>> SendAsync(WebOrder order, int orderId);
        /// <summary>
        /// وضعیت کد اقتصادی در سازمان مالیاتی
        /// </summary>
        /// <param name="economicCode">the tax client id whose economic code is looked up</param>
        Task<PacketParser.Records.TaxService.TaxEconomicCodeRecord> GetEconomicCodeInformationAsync(string economicCode);
    }
}
