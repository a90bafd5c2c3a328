/*
 * Decides, on each call, whether to send the management SMS covering today from midnight until
 * now, using the payamak settings loaded for the given context. In the fixed-hour mode a send
 * happens only when the current minute equals the configured hour and minute. In the periodic mode
 * it happens when the minutes elapsed since the static reference time _TVorod are a whole multiple
 * of the period. ResetUserVorodDate moves that reference to the current time. Both static fields
 * are shared by every context that calls in.
 */
using Serilog;
using System;
using System.Threading.Tasks;

namespace AccountingDal.SMS
{
    public class SMS_Managment
    {
        public static void ResetUserVorodDate()
        {
            _TVorod = System.DateTime.Now;
        }
        public static async Task Send_PayamakManagment_prv( string contextGuid)
        {
            // Records the last step reached so that the catch block can log where a failure
            // happened.
            int line = 0;
            try
            {
                line = 1;
                var setting = await EntityCache.Business.LocalSettingBusiness.GetSettingAsync(contextGuid);
                if (!setting.Payamak.SendPayamak_Manage)
                    return;

                line = 2;
                PayamakManage payamakManage = new PayamakManage(contextGuid);

                line = 3;
                if (setting.Payamak.Payamak_Manage_SendHour)//اگر , ارسال بر مبنای ساعت خاص باشد
                {
                    line = 4;
                    var TimeSend = new System.DateTime(System.DateTime.Now.Date.Year, System.DateTime.Now.Date.Month, System.DateTime.Now.Date.Day,
                                                       setting.Payamak.Payamak_Manage_Hour, setting.Payamak.Payamak_Manage_Min, 0);
                    line = 5;
                    var TimeNow = new System.DateTime(System.DateTime.Now.Date.Year, System.DateTime.Now.Date.Month, System.DateTime.Now.Date.Day,
                                                       System.DateTime.Now.Hour, System.DateTime.Now.Minute, 0);
                    line = 6;
                    // Seconds are zeroed on both sides, so the test matches for the whole
                    // configured minute. For example, with 14:30 configured, a call at 14:30:45
                    // sends and a call at 14:31:00 does not.
                    if(TimeSend == TimeNow)
                    {
                        line = 7;
                        var TBegin = new System.DateTime(System.DateTime.Now.Date.Year, System.DateTime.Now.Date.Month, System.DateTime.Now.Date.Day, 0, 0, 0);
                        line = 8;
                        var TEnd = System.DateTime.Now;
                        line = 9;
                        await payamakManage.Send_PayamakMGAsync(TBegin, TEnd);
                        line = 10;
                        return;
                    }
                }
                else
                {
                    line = 11;
                    int TsecondVorod = 0;
                    int TsecondNow = 0;

                    line = 12;
                    // Despite the names, these values are minutes since midnight. For example, a
                    // reference time of 08:15 gives 8*60+15 = 495.
                    TsecondVorod = (_TVorod.Hour * 60) + _TVorod.Minute;
                    line = 13;
                    TsecondNow = (System.DateTime.Now.Hour * 60) + System.DateTime.Now.Minute;
                    line = 14;
                    // The setting holds the period in hours and is converted to minutes. For
                    // example, 2 becomes 120, and a call at 10:15 (615) gives 615-495 = 120, which
                    // is a multiple of 120, so the SMS is sent.
                    int period = setting.Payamak.Payamak_Manage_Dore*60;
                    line = 15;
                    // A zero or negative period would make the modulo below divide by zero. It is
                    // replaced by 60 minutes, and 60 is also written back onto the loaded setting
                    // object.
                    if (period <= 0)
                    {
                        setting.Payamak.Payamak_Manage_Dore = 60;
                        period = 60;
                    }
                    // C# % keeps the sign of the left operand, so times earlier in the day than
                    // the reference still match. For example, 06:15 (375) minus 495 gives -120,
                    // and -120 % 120 == 0.
                    if ((TsecondNow - TsecondVorod) % (period) == 0)
                    {
                        line = 16;
                        var TBegin = new System.DateTime(System.DateTime.Now.Date.Year, System.DateTime.Now.Date.Month, System.DateTime.Now.Date.Day, 0, 0, 0);
                        line = 17;
                        var TEnd = System.DateTime.Now;
                        line = 18;
                        await payamakManage.Send_PayamakMGAsync(TBegin, TEnd);
                        line = 19;
                        _Count++;
                        line = 20;
                    }
                }

            }
            catch (Exception ex)
            {
                // The step number is the only message text, which tells which part of the method
                // failed.
                Log.Error(ex, line.ToString());
            }
        }
        private static int _Count = 0;
        /// <summary>
        /// Set once when the type is first initialised, so until ResetUserVorodDate is called the
        /// periodic schedule counts from that moment.
        /// </summary>
        private static System.DateTime _TVorod = System.DateTime.Now;
    }
}
