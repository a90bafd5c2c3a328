/*
 * Runs a background loop that, after a one-minute start delay and then every hour, runs five
 * expiry-reminder jobs in parallel and sends their texts through SendSMS. Each job acts only from
 * 9:00 onward. Each job also checks a stored setting whose name ends in today's date, so the first
 * qualifying pass of a day sets the flag and later passes that day skip. Department and user texts
 * come from templates in Settings.SMS.CLSExpire with bracketed placeholders replaced. The
 * support-license text is fixed and can go to up to four customer mobiles. Each job logs its own
 * exceptions, so one failing job leaves the others running.
 */
using PacketParser.Entities;
using PacketParser.Entities.Department;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BridaDor.DaldaRoCustomClasses;
using WebSmsStandard;

namespace BridaDor.bussiness
{
    public class CLSSMS
    {
        /// <summary>
        /// در این کنترلر با توجه به جدول تنظمیات
        /// پیامک های مورد نظر ارسال می شود
        /// </summary>
        public static async Task SendExpireSMS(string User, string Pass)
        {
            // The one-minute wait delays the first pass after startup. The while loop below has no
            // exit, so awaiting this method never completes.
            await Task.Delay(1000 * 60);

            while (true)
            {
                try
                {
                    // All five jobs run concurrently, and WhenAll waits for every one of them
                    // before the hourly delay starts, so a slow job postpones the next pass for
                    // all of them. Only the two department jobs receive the caller's credentials.
                    await Task.WhenAll(
                        Task.Run(() => SendExpireSMS_Department_Today(User, Pass)),
                        Task.Run(() => SendExpireSMS_Department_Soon(User, Pass)),

                        Task.Run(() => SendExpireSMS_User_today()),
                        Task.Run(() => SendExpireSMS_User_Soon()),
                        Task.Run(() => SendExpireSMS_Lk_Soon())
                        );
                }
                catch (Exception ex)
                {
                    // The exception is logged and the loop carries on, so the schedule keeps
                    // running after a failure.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                //هر رأس ساعت این عمل تکرار شود
                await Task.Delay(1000 * 60 * 60);
            }
        }

        /// <summary>
        /// ارسال پیام ساختمان
        /// </summary>
        /// <param name="User"></param>
        /// <param name="Pass"></param>
        /// <returns></returns>
        private static async Task SendExpireSMS_Department_Soon(string User, string Pass)
        {
            // The monitor object spans the whole job and is disposed when the job ends, whether or
            // not it threw.
            using (new JaegerMonitor())
            {

                try
                {
                    //اگر ساعت بعد از ۹
                    if (DateTime.Now.Hour >= 9)
                    {
                        //آخرین تاریخ ارسال اجرا
                        string SendSettings = "sms_Send_Department_Soon_" +
                            DateTime.Now.Year.ToString() +
                            DateTime.Now.Month.ToString("00") +
                            DateTime.Now.Day.ToString("00");

                        //بررسی تاریخ ارسال
                        CLSSettings sett = new CLSSettings(SendSettings);

                        // The setting name is the prefix followed by the year and a two-digit
                        // month and day, so month 3, day 5 ends in the year then 0305. A new date
                        // gives a new name and therefore a fresh flag.
                        bool isSentToday = false;
                        // A missing, empty or unparsable value leaves isSentToday false, so the
                        // job runs. Only a stored value that parses as true skips it.
                        bool.TryParse(sett.Val, out isSentToday);

                        //اگر امروز هنوز ارسال نشده است
                        if (!isSentToday)
                        {
                            //تغیر تاریخ ارسال به امروز
                            sett = new CLSSettings()
                            {
                                Name = SendSettings,
                                Val = true.ToString()
                            };
                            // The flag is stored before the list is fetched or any text is sent.
                            // If anything below fails, the day is already marked and this job does
                            // not try again until the date changes.
                            await sett.SaveAsync();

                            //لیست هر برنامه که نزدیک به انقضا باشد
                            try
                            {
                                // DayExpire is parsed with int.Parse, which throws if the setting
                                // is not a plain integer, and that exception reaches the catch
                                // below. The credentials are passed through unchanged.
                                List<WebDepartment> List = ClsDepartment
                                .DepartmentInstance.GetAll_Expires(User, Pass, int.Parse(Settings.SMS.CLSExpire.DayExpire));

                                // A null or empty list sends nothing.
                                if (List != null && List.Count > 0)
                                {
                                    foreach (var item in List)
                                    {
                                        //ارسال پیامک
                                        string msg = Settings.SMS.CLSExpire.Template_Department_Expire;

                                        // Each Replace swaps one placeholder for a department
                                        // field. A template without that placeholder is left as
                                        // is, and a null field value removes the placeholder.
                                        msg = msg.Replace("[تاریخ انقضا]", item.DateExpireSh);
                                        msg = msg.Replace("[رمزعبور]", item.Pass);
                                        msg = msg.Replace("[نام وب سرویس]", item.Name);
                                        msg = msg.Replace("[نام کاربری]", item.User);
                                        // The link placeholder gets an address built from the
                                        // department's TafsilGuid.
                                        msg = msg.Replace("[وبسایت]", $"https://crm.vendor.example/extend/webservice/{item.TafsilGuid}");

                                        // The enable setting is compared as a string with
                                        // true.ToString(), so it must read exactly True, including
                                        // case. Any other value still builds the text but sends
                                        // nothing.
                                        if (Settings.SMS.CLSExpire.Enable_Department_Expire == true.ToString())
                                            SendSMS(msg, item.Mob);

                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                WebErrorLog.ErrorLogInstance.StartLog(ex);

                                // Rethrowing hands the exception to the outer catch, which logs it
                                // a second time.
                                throw;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure here, including in the setting lookup or save, ends this job for
                    // the current pass without affecting the other jobs.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }

        /// <summary>
        /// ارسال پیام ساختمان
        /// </summary>
        /// <param name="User"></param>
        /// <param name="Pass"></param>
        /// <returns></returns>
        private static async Task SendExpireSMS_Department_Today(string User, string Pass)
        {
            using (new JaegerMonitor())
            {
                // line records the last step reached and is written into the error log, to show
                // where a failure happened.
                int line = 0;
                try
                {
                    line = 1;
                    //اگر ساعت بعد از ۹
                    if (DateTime.Now.Hour >= 9)
                    {
                        // The daily key uses a different prefix from the soon job, so both jobs
                        // can send on the same day.
                        line = 2;
                        //آخرین تاریخ ارسال اجرا
                        string SendSettings = "sms_Send_Department_Today" +
                            DateTime.Now.Year.ToString() +
                            DateTime.Now.Month.ToString("00") +
                            DateTime.Now.Day.ToString("00");

                        line = 3;
                        //بررسی تاریخ ارسال
                        CLSSettings sett = new CLSSettings(SendSettings);

                        line = 4;
                        bool isSentToday = false;

                        line = 5;
                        bool.TryParse(sett.Val, out isSentToday);

                        line = 6;
                        //اگر امروز هنوز ارسال نشده است
                        if (!isSentToday)
                        {
                            line = 8;
                            //تغیر تاریخ ارسال به امروز

                            sett = new CLSSettings()
                            {
                                Name = SendSettings,
                                Val = true.ToString()
                            };

                            line = 9;
                            // As in the soon job, the day is marked before sending, so a failed
                            // send is not retried today.
                            await sett.SaveAsync();

                            line = 10;
                            //لیست هر برنامه که موجودی برای امروز نباشد
                            line = 11;
                            // A day count of 0 is passed here, where the soon job passes the
                            // configured DayExpire. The credentials are forwarded as received.
                            List<WebDepartment> List = ClsDepartment
                            .DepartmentInstance.GetAll_Expires(User, Pass, 0);

                            // A null or empty list returns early, after the day's flag has already
                            // been saved.
                            if (List?.Any() != true) return;
                            line = 12;
                            foreach (var item in List)
                            {
                                line = 13;
                                //ارسال پیامک
                                string msg = Settings.SMS.CLSExpire.Template_Department_Expire;

                                line = 14;
                                msg = msg.Replace("[تاریخ انقضا]", item.DateExpireSh);
                                line = 15;
                                msg = msg.Replace("[رمزعبور]", item.Pass);
                                line = 16;
                                msg = msg.Replace("[نام وب سرویس]", item.Name);
                                line = 17;
                                msg = msg.Replace("[نام کاربری]", item.User);
                                line = 18;
                                msg = msg.Replace("[وبسایت]", $"https://crm.vendor.example/extend/webservice/{item.TafsilGuid}");

                                // This is the same exact True check on the department enable
                                // setting that the soon job uses.
                                if (Settings.SMS.CLSExpire.Enable_Department_Expire == true.ToString())
                                    SendSMS(msg, item.Mob);

                                line = 20;
                            }
                            line = 21;
                            line = 22;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // There is no inner rethrow here, so each failure is logged once, with the
                    // last step marker attached.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                }
            }
        }

        /// <summary>
        /// ارسال پیامک پشتیبانی نزدیک به اتمام
        /// </summary>
        private static async Task SendExpireSMS_Lk_Soon()
        {
            using (new JaegerMonitor())
            {

                try
                {
                    //اگر ساعت بعد از ۹
                    if (DateTime.Now.Hour >= 9)
                    {
                        //آخرین تاریخ ارسال اجرا
                        string SendSettings = nameof(SendExpireSMS_Lk_Soon) + DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString("00") + DateTime.Now.Day.ToString("00");

                        //بررسی تاریخ ارسال
                        CLSSettings sett = new CLSSettings(SendSettings);

                        // The flag key above is built from the method name, so renaming the method
                        // changes the key and makes an already-marked day look unsent.
                        bool isSentToday = false;
                        bool.TryParse(sett.Val, out isSentToday);

                        //اگر امروز هنوز ارسال نشده است
                        if (!isSentToday)
                        {
                            //تغیر تاریخ ارسال به امروز
                            sett = new CLSSettings()
                            {
                                Name = SendSettings,
                                Val = true.ToString()
                            };
                            // The day is marked before the license query, so a failure afterward
                            // is not retried that day.
                            await sett.SaveAsync();

                            //انقضا از ابتدای امروز تا ۷۲ ساعت بعد
                            DateTime now = DateTime.Now;
                            // Subtracting the current hour, minute and second moves now back to
                            // the start of today; for example, 14:35:20 becomes 00:00:00 of the
                            // same date. Milliseconds are not subtracted.
                            var beginExpireDate = now.AddHours(-now.Hour).AddMinutes(-now.Minute).AddSeconds(-now.Second);
                            // The window runs 72 hours from that start, so it spans today and the
                            // next two days.
                            var endExpireDate = beginExpireDate.AddHours(72);
                            // The window bounds and DaldaRoCustomers.Instance are passed to GetALL
                            // to fetch the license records.
                            List<LKInfo> List = PacketParser.Activation.CLSLKInfo.GetALL(beginExpireDate, endExpireDate, DaldaRoCustomers.Instance);
                            if (List != null && List.Count > 0)
                            {
                                foreach (var item in List)
                                {
                                    //ارسال پیامک
                                    string msg = item.ExpireDate.Day == now.Day
                                        ? "مشترک گرامی، خدمات پشتیبانی نرم افزاری شما بزودی به اتمام میرسد" + "\r\n"
                                           + $"https://vendor.example/Active.aspx?LK={item.LKSerial}\r\n"
                                           + "شرکت نمونه" + "\r\n"
                                           + "02100000000"

                                        : "مشترک گرامی، خدمات پشتیبانی نرم افزاری شما بزودی به اتمام میرسد" + "\r\n"
                                            + $"https://vendor.example/Active.aspx?LK={item.LKSerial}\r\n"
                                            + "شرکت نمونه" + "\r\n"
                                            + "02100000000";

                                    // Each of the four mobile fields gets the text only when it is
                                    // present and exactly 10 or 11 characters long. A null
                                    // Customer_CLS makes all four checks fail, so nothing is sent
                                    // for that license. The same text goes to every qualifying
                                    // field, so a number repeated across fields receives it more
                                    // than once.
                                    if (!string.IsNullOrEmpty(item.Customer_CLS?.Mob1) && (item.Customer_CLS.Mob1.Length == 10 || item.Customer_CLS.Mob1.Length == 11))
                                        SendSMS(msg, item.Customer_CLS.Mob1);

                                    if (!string.IsNullOrEmpty(item.Customer_CLS?.Mob2) && (item.Customer_CLS.Mob2.Length == 10 || item.Customer_CLS.Mob2.Length == 11))
                                        SendSMS(msg, item.Customer_CLS.Mob2);

                                    if (!string.IsNullOrEmpty(item.Customer_CLS?.Mob3) && (item.Customer_CLS.Mob3.Length == 10 || item.Customer_CLS.Mob3.Length == 11))
                                        SendSMS(msg, item.Customer_CLS.Mob3);

                                    if (!string.IsNullOrEmpty(item.Customer_CLS?.Mob4) && (item.Customer_CLS.Mob4.Length == 10 || item.Customer_CLS.Mob4.Length == 11))
                                        SendSMS(msg, item.Customer_CLS.Mob4);
                                }
                            }

                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure ends this job's pass after logging, while the other jobs
                    // continue.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }

        /// <summary>
        /// ارسال پیام حسابداران
        /// </summary>
        /// <returns></returns>
        private static async Task SendExpireSMS_User_Soon()
        {
            using (new JaegerMonitor())
            {
                try
                {
                    //اگر ساعت بعد از ۹
                    if (DateTime.Now.Hour >= 9)
                    {
                        //آخرین تاریخ ارسال اجرا
                        string SendSettings = "SendExpireSMS_User_Soon_" +
                            DateTime.Now.Year.ToString() +
                            DateTime.Now.Month.ToString("00") +
                            DateTime.Now.Day.ToString("00");
                        //بررسی تاریخ ارسال
                        CLSSettings sett = new CLSSettings(SendSettings);

                        bool isSentToday = false;
                        bool.TryParse(sett.Val, out isSentToday);

                        //اگر امروز هنوز ارسال نشده است
                        if (!isSentToday)
                        {
                            //تغیر تاریخ ارسال به امروز
                            sett = new CLSSettings()
                            {
                                Name = SendSettings,
                                Val = true.ToString()
                            };
                            // The day is marked before the user query, so a later failure is not
                            // retried until the date changes.
                            await sett.SaveAsync();

                            // Users are fetched with the configured DayExpire. int.Parse throws on
                            // a non-integer setting, and the catch below logs that.
                            var List = await CLSUser.UserInstance.GetAllExpireAsync(int.Parse(Settings.SMS.CLSExpire.DayExpire));

                            // A null or empty list ends the job after the flag has been saved.
                            if (List?.Any() != true) return;
                            foreach (var item in List)
                            {
                                string msg = Settings.SMS.CLSExpire.Template_User_Expire;
                                msg = msg.Replace("[تاریخ انقضا]", item.ExpireDateSh);
                                msg = msg.Replace("[رمزعبور]", item.Pass);
                                // In the user template, the web-service placeholder takes
                                // DefDepotId and the user-name placeholder takes Name. No link
                                // placeholder is replaced.
                                msg = msg.Replace("[نام وب سرویس]", item.DefDepotId.ToString());
                                msg = msg.Replace("[نام کاربری]", item.Name);

                                // Sending depends on the separate user enable setting, which must
                                // read exactly True.
                                if (Settings.SMS.CLSExpire.Enable_User_Expire == true.ToString())
                                    SendSMS(msg, item.Mob);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }

        /// <summary>
        /// ارسال پیام حسابداران
        /// </summary>
        /// <returns></returns>
        private static async Task SendExpireSMS_User_today()
        {
            using (new JaegerMonitor())
            {
                // line is a progress marker that is appended to the logged error.
                int line = 0;
                try
                {
                    //اگر ساعت بعد از ۹
                    if (DateTime.Now.Hour >= 9)
                    {
                        line = 1;
                        //آخرین تاریخ ارسال اجرا
                        string SendSettings = "SendExpireSMS_User_today_" +
                            DateTime.Now.Year.ToString() +
                            DateTime.Now.Month.ToString("00") +
                            DateTime.Now.Day.ToString("00");

                        line = 1;
                        //بررسی تاریخ ارسال
                        CLSSettings sett = new CLSSettings(SendSettings);

                        line = 2;
                        bool isSentToday = false;

                        line = 3;
                        bool.TryParse(sett.Val, out isSentToday);

                        //اگر امروز هنوز ارسال نشده است
                        if (!isSentToday)
                        {
                            //تغیر تاریخ ارسال به امروز
                            sett = new CLSSettings()
                            {
                                Name = SendSettings,
                                Val = true.ToString()
                            };
                            line = 4;
                            await sett.SaveAsync();

                            line = 5;
                            // A day count of 0 is used here, against the configured DayExpire in
                            // the soon variant. Apart from that the flow is the same.
                            var List = await CLSUser.UserInstance.GetAllExpireAsync(0);
                            line = 6;
                            // A null or empty list returns early, with the day already marked.
                            if (!(List?.Any() == true)) return;
                            foreach (var item in List)
                            {
                                line = 8;
                                string msg = Settings.SMS.CLSExpire.Template_User_Expire;
                                line = 9;
                                msg = msg.Replace("[تاریخ انقضا]", item.ExpireDateSh);
                                line = 10;
                                msg = msg.Replace("[رمزعبور]", item.Pass);
                                line = 11;
                                msg = msg.Replace("[نام وب سرویس]", item.DefDepotId.ToString());
                                msg = msg.Replace("[نام کاربری]", item.Name);
                                line = 12;
                                if (Settings.SMS.CLSExpire.Enable_User_Expire == true.ToString())
                                    SendSMS(msg, item.Mob);
                                line = 14;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $" The Error Line IS :{line} ");
                }
            }
        }

        /// <summary>
        /// Sends one text to one number. The jobs call it without awaiting, so each send finishes
        /// before the next recipient is handled.
        /// </summary>
        private static void SendSMS(string Text, string Mobile)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // An empty text or number, or a number longer than 11 characters, is dropped
                    // without logging. Shorter numbers are not rejected here.
                    if (string.IsNullOrEmpty(Mobile) || string.IsNullOrEmpty(Text)
                        || Mobile.Length > 11)
                        return;

                    // The text, recipient and sender line are each passed as a one-element list.
                    // The sender line comes from the NumberPanel setting.
                    var Send = new SMSSender().SendSms(
                        "YOUR_SMS_API_KEY",//KEY
                        new List<string>() { Text },
                        new List<string>() { Mobile },
                        new List<string>() { Settings.SMS.CLSExpire.NumberPanel });

                }
                catch (Exception ex)
                {
                    // Send errors are logged and swallowed, so the caller's loop moves on to the
                    // next recipient.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }

    }
}
