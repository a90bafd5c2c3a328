using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PayamakDAL;

namespace SMSWeb;

public class SMS
{
    public static long SendId;
    private string _userName = "";
    private string _password = "";
    private string _domain = "";
    private string _number = "";
    public galtemex.SMS Galtemex = new();
    /// <summary>
    /// بوسیله این فانکشن شما به پنل وارد میشوید
    /// </summary>
    /// <param name="userName">نام کاربری</param>
    /// <param name="password">کلمه عبور</param>
    /// <param name="number">شماره خط بدون پیشوند 0098 و 98 </param>
    public SMS(string userName, string password, string number, string domain)
    {
        try
        {
            _userName = userName;
            _password = password;
            // Lower-cases the domain and strips ".com" and ".ir" anywhere in it, so "Shop.IR"
            // becomes "shop"; a null domain throws here and is only logged, leaving the fields
            // after it unset.
            _domain = domain.ToLower().Replace(".com", "").Replace(".ir", "");
            _number = number;
        }
        catch (Exception e)
        {
            PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e);
        }
    }

    /// <summary>
    /// برای چک کردن صحت نام کاربری و کلمه عبور و آمادگی سرویس
    /// </summary>
    /// <returns>درصورت صحت دسترسی و آماده بودن سرویس مقدار صحیح 
    /// باز گردانده میشود در غیر این صورت مقدار غلط باز گردانده می شود </returns>
    public bool CheckConnection()
    {
        // Any failure in Credit yields zero, so a server error and an empty account both report
        // false.
        if (Credit <= 0)
            return false;
        return true;
    }

    /// <summary>
    /// این متد برای دسترسی به اعتبار بسته پیامکی شما استفاده می شود
    /// در صورت بروز مشکل در سرور مقدار منهای یک باز گردانده میشود
    /// </summary>
    public decimal Credit
    {
        get
        {
            decimal credit;
            // TryParse leaves credit at zero when the reply is null or not numeric, so errors
            // surface as 0 rather than -1.
            decimal.TryParse(Galtemex.GetCredit(_userName, _password, _domain), out credit);
            return credit;
        }
    }
    /// <summary>
    /// ارسال پیامک
    /// </summary>
    /// <param name="message">متن پیامک</param>
    /// <param name="number">شماره موبایل</param>
    /// <param name="type">پیامک ثابت، یا متغییر باشد</param>
    /// <param name="mode">پیامک هشدار، سیم کارت، گوشی</param>
    /// <returns>در صورت بروز مشکل منفی یک باز گردانده میشود</returns>
    public long Send(string message, string number, PacketParser.Entities.SendType type, PacketParser.Entities.Mode mode)
    {
        // Step records how far the send got so the error log shows which stage threw.
        var step = 0;

        try
        {
            step = 1;
            var ret = Send(new[] {message}, new[] {number}, mode);
            step = 2;
            // A null reply is reported as -1000, distinct from the -1 used when an exception is
            // caught or the reply is empty.
            SendId = ret == null ? -1000 : ret.Length == 0 ? -1 : ret.FirstOrDefault();
            step = 3;
            // The result is also kept in the static SendId, shared by every instance, so
            // concurrent sends overwrite each other's value.
            return SendId;
        }
        catch (Exception e)
        {
            PacketParser.Entities.WebErrorLog.ErrorLogInstance
                .StartLog(e, $"Line:{step}//Message:{message}//number:{number}//type:{type}//mode:{mode}");

            return -1;
        }
    }
    /// <summary>
    /// ارسال چند گروه پیامک
    /// </summary>
    /// <param name="mode">پیامک هشدار، سیم کارت، گوشی</param>
    public long[] Send(string[] message, string[] number, PacketParser.Entities.Mode mode)
    {
        try
        {
            // The batch is sent as static text only when every message equals the first; a single
            // differing entry switches the whole call to dynamic text. An empty array throws on
            // message[0] and returns an empty result.
            PacketParser.Entities.SendType typ = PacketParser.Entities.SendType.StaticText;
            var msg = message[0];
            for (var i = 0; i < message.Length; i++)
                if (message[i] != msg)
                {
                    typ = PacketParser.Entities.SendType.DynamicText;
                    break;
                }

            galtemex.SendType type;
            switch (typ)
            {
                case PacketParser.Entities.SendType.StaticText:
                    type = galtemex.SendType.StaticText;
                    break;
                case PacketParser.Entities.SendType.DynamicText:
                    type = galtemex.SendType.DynamicText;
                    break;
                // Unknown values fall back to static text; the batch check above never produces
                // them.
                default:
                    type = galtemex.SendType.StaticText;
                    break;
            }

            galtemex.Mode md;
            switch (mode)
            {
                case PacketParser.Entities.Mode.SaveInPhone:
                    md = galtemex.Mode.SaveInPhone;
                    break;
                case PacketParser.Entities.Mode.Alert:
                    md = galtemex.Mode.Alert;
                    break;
                case PacketParser.Entities.Mode.SaveInSim:
                    md = galtemex.Mode.SaveInSim;
                    break;
                // Unrecognised modes are sent as save-in-phone.
                default:
                    md = galtemex.Mode.SaveInPhone;
                    break;
            }

            var ret = Galtemex.SendSms(_userName, _password, _domain, message, number, _number, type, md);
            // The reply should hold one reference per recipient; a mismatch is logged in detail
            // and written to a local file but the partial reply is still returned. A null reply
            // throws here and is returned as an empty array.
            if (ret.Length != number.Length)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(
                    $"Count of Refrences({(ret == null ? -1 : ret.Count())})<> count of mobiles({(number == null ? -1 : number.Count())})\r\n" + $"Refrences:{string.Join(",", ret)}\r\n" + $"Mobiles:{string.Join(",", number)}\r\n" + $"Message:{message}\r\n" + $"Account:{_userName}\r\n" + $"_domain:{_domain}\r\n" + $"Type:{type}\r\n" + $"Mode:{md}");
                Log(ret, message, number);
            }

            return ret;
        }
        catch (Exception e)
        {
            PacketParser.Entities.WebErrorLog.ErrorLogInstance
                .StartLog(e, $"User:{_userName}//domain:{_domain}//message:{message}//number:{number}//_number:{_number}");

            // Callers get an empty array, not null, on any failure.
            return new long[0];
        }
    }

    private void Log(long[] ret, string[] message, string[] number)
    {
        try
        {
            // Log files go under the application folder; the name holds the minute, so calls
            // within the same minute append to one file.
            var dir = Application.StartupPath + "\\SMSWeb_ErrLog";

            if (!Directory.Exists(dir))
                Directory.CreateDirectory(dir);

            // Date parts are not zero-padded, e.g. 9:05 on 3 Jan 2024 gives "err_2024_1_3
            // 9_5.txt".
            var fName = "err_" + DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day + " " +
                        DateTime.Now.Hour + "_" + DateTime.Now.Minute + ".txt";

            var ss = "Numbers:\r\n";
            for (var i = 0; i < number.Length; i++)
                ss += number[i] + "\r\n";
            ss += "\r\nMessages:\r\n";
            for (var i = 0; i < message.Length; i++)
                ss += message[i] + "\r\n";
            ss += "\r\nRet:\r\n";
            for (var i = 0; i < ret.Length; i++)
                ss += ret[i] + "\r\n";

            File.AppendAllText(dir + "\\" + fName, ss);
            PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog("msg:" + ss);
        }
        catch (Exception e)
        {
            PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e);
        }
    }
    /// <summary>
    /// ارسال پیامک در تاریخی خاص
    /// </summary>
    /// <param name="number">شماره گیرنده</param>
    /// <param name="sendDate">زمان ارسال</param>
    /// <param name="message">متن پیامک</param>
    /// <returns>در صورت بروز مشکل صفر باز گردانده میشود</returns>
    public int SendFutureSms(string number, DateTime sendDate, string message)
    {
        try
        {
            var time = "";

            // Pads hour and minute to two digits, so 9:05 becomes "09:05" as the service expects
            // HH:mm.
            time = sendDate.Hour >= 10 ? sendDate.Hour.ToString() + ":" : "0" + sendDate.Hour.ToString() + ":";
            time += sendDate.Minute >= 10 ? sendDate.Minute.ToString() : "0" + sendDate.Minute.ToString();
            // The date is sent as Persian-calendar text and the line number is trimmed; 0 is
            // returned on any exception.
            return Galtemex.SendFutureSms(_userName, _password, _domain, _number.Trim(), number,
                PacketParser.Calendar.MiladiToShamsi(sendDate), time, message);
        }
        catch (Exception e)
        {
            PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e);
            return 0;
        }
    }

    /// <summary>
    /// بازگردانی وضعیت پیام
    /// </summary>
    /// <param name="ds">کد مرجع</param>
    /// <param name="lineNumber">شماره خط بدون پیشوند 0098 و 98 </param>
    public List<int> SmsDeliveryStatus(List<long> ds, string lineNumber)
    {
        var ret = new List<int>();
        try
        {
            var r = Galtemex.GetAllDelivery(_userName, _password, _domain, ds.ToArray(), lineNumber);
            // The count check runs before the null check, so a null reply throws and is only
            // logged; either way a mismatch or error yields an empty list.
            if (ds.Count != r.Length) return ret;
            if (r == null)
                return ret;
            // Maps provider codes to local status codes; several failure codes (0, 4, 6 and
            // unknown ones) all collapse to 42.
            for (var i = 0; i < r.Length; i++)
                switch (r[i])
                {
                    case 0:
                        ret.Add(42); //ارسال نشد.
                        break;
                    case 1:
                        ret.Add(41); //در حال ارسال
                        break;
                    case 2:
                        ret.Add(40); //ارسال شد
                        break;
                    case 3:
                        ret.Add(49); //ارسال نشد، تلاش مجدد برای ارسال
                        break;
                    case 4:
                        ret.Add(42); //ارسال نشد
                        break;
                    case 5:
                        ret.Add(44); //تحویل به مخابرات
                        break;
                    case 6:
                        ret.Add(42); //غیرقابل ارسال
                        break;
                    case 7:
                        ret.Add(47); //اردایرکت با موفقیت انجام شد
                        break;
                    case 8:
                        ret.Add(43); //نرسیده به گوشی
                        break;
                    case 16:
                        ret.Add(45); //رسیده به گوشی
                        break;
                    default:
                        ret.Add(42);
                        break;
                }
        }
        catch (Exception e)
        {
            PacketParser.Entities.WebErrorLog.ErrorLogInstance
                .StartLog(e);
        }

        return ret;
    }

    public int SmsDeliveryStatus(long id)
    {
        // Uses the raw provider codes from the array overload, not the mapped local codes, and
        // throws if the reply is empty.
        return SmsDeliveryStatus(new[] {id})[0];
    }
    /// <summary>
    /// بازگردانی وضعیت چند پیامک
    /// </summary>
    /// <param name="ds">کدهای مرجع</param>
    /// <returns>وضعیت پیامک ها</returns>
    public int[] SmsDeliveryStatus(long[] ds)
    {
        return Galtemex.GetDelivery(_userName, _password, _domain, ds);
    }
    /// <summary>
    /// بازگردانی وضعیت پیام
    /// </summary>
    /// <param name="id">کد مرجع</param>
    public string CheckSendFuture(int id)
    {
        return Galtemex.CheckSendFuture(_userName, _password, _domain, id);
    }

    /// <summary>
    /// بازگردانی تعداد پیامک های دریافتی
    /// </summary>
    public int RecivedSMSCount()
    {
        return Galtemex.GetCountAll(_userName, _password, _domain);
    }

    /// <summary>
    /// بازگردانی تعداد پیامک های دریافتی به ازای یک خط
    /// </summary>
    /// <param name="lineNumber">شماره خط بدون پیشوند 0098 و 98 </param>
    public int RecivedSMSCount(string lineNumber)
    {
        return Galtemex.GetCount(_userName, _password, _domain, lineNumber);
    }

    /// <summary>
    /// دریافت پیامک های دریافتی به ازای یک خط
    /// </summary>
    /// <param name="lineNumber">شماره خط بدون پیشوند 0098 و 98 </param>
    public List<RecivedSMS> GetRecivedSMS(string lineNumber)
    {
        try
        {
            // Passes a null count and empty date bounds because the All mode filters by line only.
            var allSMS = Galtemex.GetRecivedSmsWithNumber(_userName, _password, _domain, galtemex.ReceiveType.All, lineNumber, null, "", "");
            return ToRecivedSMS(allSMS);
        }
        catch (Exception e)
        {
            PacketParser.Entities.WebErrorLog.ErrorLogInstance
                .StartLog(e);
            // Fetch methods return null on errors but an empty list when the service returns
            // nothing, so callers must handle both.
            return null;
        }
    }
    /// <summary>
    /// برای بازگرداندن پیامک های خوانده نشده
    /// </summary>
    /// <param name="count">تعداد رکوردها</param>
    public List<RecivedSMS> GetRecivedSMS_Down(int count)
    {
        try
        {
            var allSMS = Galtemex.GetRecivedSms(_userName, _password, _domain, galtemex.ReceiveType.Down, count, "", "");
            return ToRecivedSMS(allSMS);
        }
        catch (Exception e)
        {
            PacketParser.Entities.WebErrorLog.ErrorLogInstance
                .StartLog(e);
            return null;
        }
    }
    /// <summary>
    /// برای بازگرداندن پیامک های خوانده شده
    /// </summary>
    /// <param name="count">تعداد رکوردها</param>
    public List<RecivedSMS> GetRecivedSMS_Top(int count)
    {
        try
        {
            var allSMS = Galtemex.GetRecivedSms(_userName, _password, _domain, galtemex.ReceiveType.Top, count, "", "");
            return ToRecivedSMS(allSMS);
        }
        catch (Exception e)
        {
            PacketParser.Entities.WebErrorLog.ErrorLogInstance
                .StartLog(e);
            return null;
        }
    }
    /// <summary>
    /// برای بازگرداندن پیامک ها به ازای تاریخ
    /// </summary>
    /// <param name="date1">تاریخ اول</param>
    /// <param name="date2">تاریخ دوم</param>
    public List<RecivedSMS> GetRecivedSMS_Top(DateTime date1, DateTime date2)
    {
        try
        {
            var allSMS = Galtemex.GetRecivedSms(_userName, _password, _domain, galtemex.ReceiveType.WithDate, null,
                PacketParser.Calendar.MiladiToShamsi(date1),
                PacketParser.Calendar.MiladiToShamsi(date2));
            return ToRecivedSMS(allSMS);
        }
        catch (Exception e)
        {
            PacketParser.Entities.WebErrorLog.ErrorLogInstance
                .StartLog(e);
            return null;
        }
    }
    /// <summary>
    /// برای بازگرداندن پیامک های خوانده نشده
    /// </summary>
    /// <param name="lineNumber">شماره خط بدون پیشوند 0098 و 98 </param>
    public List<RecivedSMS> GetRecivedSMS_UnRead(string lineNumber)
    {
        try
        {
            // Returns unread messages for the given line only.
            var allSMS = Galtemex.GetRecivedSmsWithNumber(_userName, _password, _domain, galtemex.ReceiveType.UnRead, lineNumber, null, "", "");
            return ToRecivedSMS(allSMS);
        }
        catch (Exception e)
        {
            PacketParser.Entities.WebErrorLog.ErrorLogInstance
                .StartLog(e);
            return null;
        }
    }
    /// <summary>
    /// برای بازگرداندن پیامک ها به ازای یک خط و تاریخ
    /// </summary>
    /// <param name="lineNumber">شماره خط بدون پیشوند 0098 و 98 </param>
    /// <param name="date1">تاریخ اول</param>
    /// <param name="date2">تاریخ دوم</param>
    public List<RecivedSMS> GetRecivedSMS_UnRead(string lineNumber, DateTime date1, DateTime date2)
    {
        try
        {
            var allSMS = Galtemex.GetRecivedSmsWithNumber(_userName, _password, _domain, galtemex.ReceiveType.WithDate,
                lineNumber, null,
                PacketParser.Calendar.MiladiToShamsi(date1),
                PacketParser.Calendar.MiladiToShamsi(date2));
            return ToRecivedSMS(allSMS);
        }
        catch (Exception e)
        {
            PacketParser.Entities.WebErrorLog.ErrorLogInstance
                .StartLog(e);
            return null;
        }
    }
    /// <summary>
    /// برای بازگرداندن  پیامک های خوانده نشده به ازای یک خط و تعداد
    /// </summary>
    /// <param name="lineNumber">شماره خط بدون پیشوند 0098 و 98 </param>
    /// <param name="count">تعداد رکوردها</param>
    public List<RecivedSMS> GetRecivedSMS_Down(string lineNumber, int count)
    {
        try
        {
            var allSMS = Galtemex.GetRecivedSmsWithNumber(_userName, _password, _domain, galtemex.ReceiveType.Down, lineNumber,
                count, "", "");
            return ToRecivedSMS(allSMS);
        }
        catch (Exception e)
        {
            PacketParser.Entities.WebErrorLog.ErrorLogInstance
                .StartLog(e);
            return null;
        }
    }
    /// <summary>
    /// برای بازگرداندن  پیامک های خوانده شده به ازای یک خط و تعداد
    /// </summary>
    /// <param name="lineNumber">شماره خط بدون پیشوند 0098 و 98 </param>
    /// <param name="count">تعداد رکوردها</param>
    public List<RecivedSMS> GetRecivedSMS_Top(string lineNumber, int count)
    {
        try
        {
            var allSMS = Galtemex.GetRecivedSmsWithNumber(_userName, _password, _domain, galtemex.ReceiveType.Top, lineNumber,
                count, "", "");
            return ToRecivedSMS(allSMS);
        }
        catch (Exception e)
        {
            PacketParser.Entities.WebErrorLog.ErrorLogInstance
                .StartLog(e);
            return null;
        }
    }

    private List<RecivedSMS> ToRecivedSMS(galtemex.ReceiveSMS[] arr)
    {
        try
        {
            var ret = new List<RecivedSMS>();
            if (arr == null)
                return ret;
            if (arr.Length == 0)
                return ret;
            for (var i = 0; i < arr.Length; i++)
            {
                // Provider dates are Persian-calendar text and are converted back to Gregorian;
                // one bad date aborts the whole conversion and returns null.
                var r = new RecivedSMS(arr[i].FromNumber, arr[i].ReceiveNumber, arr[i].SmsText,
                    PacketParser.Calendar.ShamsiToMiladi(arr[i].Date));
                ret.Add(r);
            }

            return ret;
        }
        catch (Exception e)
        {
            PacketParser.Entities.WebErrorLog.ErrorLogInstance
                .StartLog(e);
            return null;
        }
    }
    /// <summary>
    /// برای بازگرداندن همه پیامک های دریافتی
    /// </summary>
    public List<RecivedSMS> GetRecivedSMS()
    {
        try
        {
            var allSMS = Galtemex.GetRecivedSms(_userName, _password, _domain, galtemex.ReceiveType.All, null, "", "");
            return ToRecivedSMS(allSMS);
        }
        catch (Exception e)
        {
            PacketParser.Entities.WebErrorLog.ErrorLogInstance
                .StartLog(e);
            return null;
        }
    }
    /// <summary>
    /// تبدیل جدول پیامک های دریافتی به دیتاست
    /// </summary>
    /// <param name="list">لیست پیامکهای دریافت شده</param>
    public static DSSMS RecivedSMS_To_Dataset(List<RecivedSMS> list)
    {
        try
        {
            var ret = new DSSMS();
            // Null, empty or failing input all give an empty dataset, never null; null entries in
            // the list are skipped.
            if (list == null) return ret;
            if (list.Count == 0)
                return ret;
            foreach (var v in list)
                if (v != null)
                {
                    // Adds a blank row and fills it through the last index, so the row just added
                    // is the one written.
                    ret.SMSInbox.Rows.Add();
                    ret.SMSInbox[ret.SMSInbox.Count - 1].DateM = v.Date;
                    ret.SMSInbox[ret.SMSInbox.Count - 1].DateSH = v.DateSh;
                    ret.SMSInbox[ret.SMSInbox.Count - 1].Message = v.Message;
                    ret.SMSInbox[ret.SMSInbox.Count - 1].Number = v.SenderNumber;
                    ret.SMSInbox[ret.SMSInbox.Count - 1].RStr1 = "";
                    // The receiving line number is kept in RStr2; the other spare columns and
                    // customer fields are set to empty or zero defaults.
                    ret.SMSInbox[ret.SMSInbox.Count - 1].RStr2 = v.RecivedNumber;
                    ret.SMSInbox[ret.SMSInbox.Count - 1].RStr3 = "";
                    ret.SMSInbox[ret.SMSInbox.Count - 1].RStr4 = "";
                    ret.SMSInbox[ret.SMSInbox.Count - 1].RStr5 = "";
                    ret.SMSInbox[ret.SMSInbox.Count - 1].CustomerID = 0;
                    ret.SMSInbox[ret.SMSInbox.Count - 1].CustomerName = "";
                    ret.SMSInbox[ret.SMSInbox.Count - 1].FixMessage = v.Message;
                    // ST is always set to true for imported messages.
                    ret.SMSInbox[ret.SMSInbox.Count - 1].ST = true;
                }

            return ret;
        }
        catch (Exception e)
        {
            PacketParser.Entities.WebErrorLog.ErrorLogInstance
                .StartLog(e);
            return new DSSMS();
        }
    }
}
