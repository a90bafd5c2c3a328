/*
 * Holds shared timing values, AT+CUSD commands, phone-number prefixes and message texts as
 * compile-time constants.
 */
using System.Diagnostics.Contracts;

namespace GSMWorkerService.GSMs;

public class GSMConstance
{

    internal const int DelayTim = 5 * 1000;

    /// <summary>
    /// 6 * 5 * 1000 evaluates to 30000, the same value as WatingTime.
    /// </summary>
    internal const int DelayTimeForGetInfo = 6 * 5 * 1000;

    internal const short repeatCount = 50;

    internal const int WatingTime = 30 * 1000;
    #region Data
    internal const string HamrahAvalMasdood = "شماره شما مسدود می باشد.با 9990 تماس بگیرید.";
    internal const string HamrahAvalGheireFaal = "مشترک گرامی،\r\nسیم کارت شما بمدت طولانی غیرفعال بوده و بر اساس قوانین";
    /// <summary>
    /// In AT+CUSD=1,"...",15 the 1 asks for the result code to be reported and 15 is the data
    /// coding scheme.
    /// </summary>
    internal const string IrancellCreditCUSD = "AT+CUSD=1,\"*141*1#\",15";//دریافت اعتبار ایرانسل از سیم کارت
    internal const string HamrahAvvalCreditCUSD = "AT+CUSD=1,\"*10*121#\",15";
    internal const string MobileNumberCUSD = "AT+CUSD=1,\"*733*2#\",15";
    /// <summary>
    /// Fifteen four-digit prefixes joined by underscores, so splitting on '_' yields each one.
    /// </summary>
    internal const string PishShomareHamrhAvalList = "0910_0911_0912_0913_0914_0915_0916_0917_0918_0919_0990_0991_0992_0993_0994";
    internal const string ExceptionMessage = "خطا در دستگاه با شماره {0} رخ داده است\r\n ex = {1}";
    /// <summary>
    /// These three values are identical, so a caller cannot tell the failure cases apart by value.
    /// </summary>
    internal const string SimCredit_NotFound = "0";
    internal const string SimCredit_CUSD_ISWrong = "0";
    internal const string SimCredit_CUSD_ExecuteFaild = "0";
    internal const string DeviceError = "سیمکارت یا دستگاه خطا دارند (لطفا سیم اتصال به دستگاه را ابتدا بررسی نمایید واز صحت سلامت آن اطمینان حاصل کنید)";

    #endregion

}
