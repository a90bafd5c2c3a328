/*
 * Most SMS options are rows in the settings table, read and written through ReadSettings. The GSM
 * switch instead lives in the per-user registry and is cached in a static field after its first
 * successful read. Getters supply defaults for missing rows: delivery and call rejection off,
 * holiday SMS on, a send count of 1, and a sending window of 09:00 to 22:00 on the current date. A
 * stored value that cannot be parsed is logged and replaced by a fallback. The async wrappers run
 * the same accessors on the thread pool.
 */
using PacketParser.Entities;
using PayamakSettings.DalnenorSettings;

namespace PayamakSettings
{
    public class CLSSMS
    {

        public static bool DeliveryEnable
        {
            get { return ReadSettings.GetBoolValue("GS_D_001", false); }
            set { ReadSettings.SetValue("GS_D_001", value.ToString()); }
        }


        /// <summary>
        /// The first read loads registry value GS_D_002 into _gsmEnable, and later reads return
        /// that cache without touching the registry. A missing value reads as "" and so as false.
        /// Non-boolean text makes bool.Parse throw, which is logged, returns false and leaves the
        /// cache unset, so the next read tries the registry again.
        /// </summary>
        public static bool GsmEnable
        {
            get
            {
                try
                {
                    if (!_gsmEnable.HasValue)
                    {
                        var ss = Registry.Read("GS_D_002");
                        _gsmEnable = ss != "" && bool.Parse(ss);
                    }
                    return _gsmEnable.Value;
                }
                catch (System.Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return false;
                }
            }
            set
            {
                try
                {
                    // The cache is updated before the write. If the write fails, the property
                    // still reports the new value for the rest of the process. The bool is stored
                    // as a string value that bool.Parse reads back.
                    _gsmEnable = value;
                    Registry.Write("GS_D_002", value);
                }
                catch (System.Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

            }

        }
        /// <summary>
        /// Null means the registry has not been read successfully yet.
        /// </summary>
        static bool? _gsmEnable;



        public static bool RejectIncommingCalls
        {
            get { return ReadSettings.GetBoolValue("GS_D_003", false); }
            set { ReadSettings.SetValue("GS_D_003", value.ToString()); }
        }
        public static bool HolidaySmsEnable
        {
            get { return ReadSettings.GetBoolValue("Hol_enable", true); }
            set { ReadSettings.SetValue("Hol_enable", value.ToString()); }
        }

        /// <summary>
        /// A missing row gives 1. Unparsable text is logged and also gives 1.
        /// </summary>
        public static int CountSent
        {
            get
            {
                try
                {
                    string S = ReadSettings.GetValue("Count_Sent");
                    if (S == "") return 1;
                    return int.Parse(S);
                }
                catch (System.Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return 1;
                }
            }
            set
            {
                ReadSettings.SetValue("Count_Sent", value.ToString());
            }
        }
        /// <summary>
        /// The default is 09:00 on today's date and is recomputed on each call. A stored value
        /// keeps the date part it was saved with, because the whole string is parsed.
        /// </summary>
        public static System.DateTime SmsFromTime
        {
            get
            {
                try
                {
                    var s = ReadSettings.GetValue("SFTN");
                    System.DateTime d = System.DateTime.Now.Date.AddHours(9);
                    if (s != "") d = System.DateTime.Parse(s);
                    return d;
                }
                catch (System.Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    // A parse failure returns the current moment, not the 09:00 default.
                    return System.DateTime.Now;
                }
            }
            // Saved to minute precision, so seconds and anything smaller are dropped before the
            // getter parses the text back.
            set { ReadSettings.SetValue("SFTN", value.ToString("yyyy/MM/dd HH:mm")); }
        }
        /// <summary>
        /// Works like SmsFromTime with the STTN row: the default is 22:00 on today's date, and a
        /// parse failure returns the current moment.
        /// </summary>
        public static System.DateTime SmsToTime
        {
            get
            {
                try
                {
                    var s = ReadSettings.GetValue("STTN");
                    System.DateTime d = System.DateTime.Now.Date.AddHours(22);
                    if (s != "") d = System.DateTime.Parse(s);
                    return d;
                }
                catch (System.Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return System.DateTime.Now;
                }
            }
            set { ReadSettings.SetValue("STTN", value.ToString("yyyy/MM/dd HH:mm")); }
        }
    

        // The forms the settings window (PayamakUi's FrmSetting) reads and writes these values in.
        public static System.Threading.Tasks.Task<int> GetCountSentAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => CountSent, token);
        public static System.Threading.Tasks.Task<bool> GetDeliveryEnableAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => DeliveryEnable, token);
        public static System.Threading.Tasks.Task<bool> GetHolidaySmsEnableAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => HolidaySmsEnable, token);
        public static System.Threading.Tasks.Task<System.DateTime> GetSmsFromTimeAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => SmsFromTime, token);
        public static System.Threading.Tasks.Task<System.DateTime> GetSmsToTimeAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => SmsToTime, token);
        /// <summary>
        /// The write happens on a pool thread, so only awaiting the task shows it has finished.
        /// Save errors are logged inside SetValue, so the task still completes normally.
        /// </summary>
        public static System.Threading.Tasks.Task SetCountSentAsync(int value) => System.Threading.Tasks.Task.Run(() => CountSent = value);
        public static System.Threading.Tasks.Task SetDeliveryEnableAsync(bool value) => System.Threading.Tasks.Task.Run(() => DeliveryEnable = value);
        public static System.Threading.Tasks.Task SetHolidaySmsEnableAsync(bool value) => System.Threading.Tasks.Task.Run(() => HolidaySmsEnable = value);
        public static System.Threading.Tasks.Task SetSmsFromTimeAsync(System.DateTime value) => System.Threading.Tasks.Task.Run(() => SmsFromTime = value);
        public static System.Threading.Tasks.Task SetSmsToTimeAsync(System.DateTime value) => System.Threading.Tasks.Task.Run(() => SmsToTime = value);
    }
}
