using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace PacketParser.Connection.LowLevel.Accounting.Lock
{
    /// <summary>
    /// Checks and stores licence state per package.
    /// </summary>
    public interface ICheckActivationService
    {
        /// <summary>
        /// بررسی وضعیت لایسنس
        /// </summary>
        /// <param name="package"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        Task<ReturnedSaveFuncInfo> CheckLKWithWebServiceAsync(Package package, CancellationToken token = default(CancellationToken));

        /// <summary>
        /// ثت کد فعالسازی در دیتابیس
        /// </summary>
        /// <param name="value"></param>
        /// <param name="package"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        Task<ReturnedSaveFuncInfo> SetActivationCodeAsync(string value, Package package, CancellationToken token);

        /// <summary>
        /// دریافت کد فعالسازی از دیتابیس
        /// </summary>
        /// <param name="package"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        Task<ReturnedSaveFuncInfoWithValue<string>> GetActivationCodeAsync(Package package, CancellationToken token);

        /// <summary>
        /// پاک کردن تعداد سالندنمای هر دستگاه و تعداد روز های فعال بودن لایسنس از کد فعالسازی
        /// </summary>
        /// <param name="activationCode"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        Task<ReturnedSaveFuncInfoWithValue<string>> RemoveScaleNoAndDaysAsync(string activationCode, CancellationToken token);

        /// <summary>
        ///  پاک کردن تعداد روز های فعال بودن لایسنس از کد فعالسازی
        /// </summary>
        /// <param name="activationCode"></param>
        /// <param name="package"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        Task<ReturnedSaveFuncInfoWithValue<string>> SetRemoveDaysAsync(string activationCode, Package package, CancellationToken token);

        /// <summary>
        /// دریافت نوع حضور و غیاب نصب روی نرم افزار
        /// </summary>
        /// <param name="isDemo"></param>
        /// <returns></returns>
        Task<ReturnedSaveFuncInfoWithValue<LevelHozor>> GetHozorTypeAsync(string softwareSerial, string hardwareSerial, string activationCode, bool isDemo, CancellationToken token);

        /// <summary>
        /// دریافت نوع حسابداری نصب روی نرم افزار
        /// </summary>
        /// <returns></returns>
        Task<ReturnedSaveFuncInfoWithValue<Level_Accounting>> GetApplicationTypeAsync(string softwareSerial, string hardwareSerial, string activationCode, CancellationToken token);

        /// <summary>
        /// دریافت تاریخ فعال شدن لایسنس
        /// </summary>
        /// <returns></returns>
        Task<ReturnedSaveFuncInfoWithValue<DateTime>> GetActiveDateAsync(Package package, CancellationToken token);

        /// <summary>
        /// دریافت مشتری
        /// </summary>
        /// <returns></returns>
        Task<ReturnedSaveFuncInfoWithValue<string>> GetClientSetAsync(Package package, CancellationToken token);
        /// <summary>
        /// Stores the client mark of a package, the value GetClientSetAsync reads.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SetClientSetAsync(string value, Package package, CancellationToken token);

        /// <summary>
        /// دریافت تعداد روز های فعال بودن لایسنس از کد فعالسازی
        /// </summary>
        /// <param name="package"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        Task<ReturnedSaveFuncInfoWithValue<short>> GetNumberOfDaysAsync(Package package, CancellationToken token);

        /// <summary>
        /// دریافت تعداد سالندنمای هر دستگاه از کد فعالسازی
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        Task<ReturnedSaveFuncInfoWithValue<string>> GetScaleNoAsync(CancellationToken token);

        /// <summary>
        /// ثبت شماره سریال لایسنس در دیتابیس
        /// </summary>
        /// <returns></returns>
        Task<ReturnedSaveFuncInfo> SetLkSerialAsync(string version, Package package, long value, bool isDemo, CancellationToken token);


        /// <summary>
        /// ثبت کد فعالسازی مربوط به حقوق و دستمزد در دیتابیس لایسس 
        /// </summary>
        /// <param name="package"></param>
        /// <param name="value"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        Task<ReturnedSaveFuncInfo> SetHoghoghActivationCodeAsync(Package package, string value, CancellationToken token);

        /// <summary>
        /// ثبت تاریخ فعال سازی لایسنس در دیتابیس
        /// </summary>
        /// <returns></returns>
        Task<ReturnedSaveFuncInfo> SetActivateDateAsync(DateTime value, Package package, CancellationToken token);
    }
}
