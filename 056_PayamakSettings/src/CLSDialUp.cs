/*
 * Dial-up options are kept as rows in the ReadSettings table and exposed here as static
 * properties. Each getter reads a named row, parses it and falls back to a default when the row is
 * empty. Most getters also log a value that cannot be parsed and return a default instead of
 * throwing. Setters write the value's string form back through ReadSettings.SetValue. The
 * Get...Async wrappers and the Set... methods call the same properties, so every path shares one
 * store and one set of defaults.
 */
using PacketParser.Entities;
using PayamakSettings.DalnenorSettings;

namespace PayamakSettings
{
    public class CLSDialUp
    {
        /// <summary>
        /// GetBoolValue already returns a bool, defaulting to true for a missing or blank row.
        /// Turning it into "True"/"False" and parsing it back gives the same bool. Example: with no
        /// AutoConnectDialUP row the result is true.
        /// </summary>
        public static bool AutoConnect
        {
            get
            {
                try
                {
                    var AC = ReadSettings.GetBoolValue("AutoConnectDialUP", true).ToString();
                    return !(AC == "") && bool.Parse(AC);
                }
                catch (System.Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    // An unexpected failure yields false, unlike the true returned for a missing
                    // row.
                    return false;
                }

            }
            set
            {
                ReadSettings.SetValue("AutoConnectDialUP", value.ToString());
            }
        }


        /// <summary>
        /// Same pattern as AutoConnect with the AutoAnswerDialUP row: a missing row reads as true
        /// and a failure as false.
        /// </summary>
        public static bool IsAutoAnswer
        {
            get
            {
                try
                {
                    var AC = ReadSettings.GetBoolValue("AutoAnswerDialUP", true).ToString();
                    return !(AC == "") && bool.Parse(AC);
                }
                catch (System.Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return false;
                }

            }
            set
            {
                ReadSettings.SetValue("AutoAnswerDialUP", value.ToString());
            }
        }
        /// <summary>
        /// There is no try block here. GetValue returns "" for a missing row, and
        /// PacketParser.Utilities.ParseToShort alone decides what "" or non-numeric text becomes.
        /// </summary>
        public static short NumberPort
        {
            get
            {
                var val = PacketParser.Utilities.ParseToShort(ReadSettings.GetValue("PortNumberDialUP"));
                return val;
            }
            set
            {
                ReadSettings.SetValue("PortNumberDialUP", value.ToString());
            }

        }

        /// <summary>
        /// A missing row gives 115200. Stored text that is not a valid long, such as "fast", is
        /// logged and also gives 115200.
        /// </summary>
        public static long SpeedPort
        {
            get
            {
                try
                {
                    var S = ReadSettings.GetValue("BaudRateDialUP");
                    if (S == "") return 115200;
                    return long.Parse(S);
                }
                catch (System.Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return 115200;
                }

            }
            set
            {
                ReadSettings.SetValue("BaudRateDialUp", value.ToString());
            }

        }


        /// <summary>
        /// A missing row gives 10 and "3" gives 3. Text such as "x" makes int.Parse throw, which is
        /// logged and gives 10.
        /// </summary>
        public static int NumberAnswerAuto
        {
            get
            {
                try
                {
                    var AU = ReadSettings.GetValue("NumAutoAnswer");
                    return AU == "" ? 10 : int.Parse(AU);
                }
                catch (System.Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return 10;
                }
            }
            set
            {
                ReadSettings.SetValue("NumAutoAnswer", value.ToString());
            }
        }
    

        // The forms the settings window (PayamakUi's FrmSetting) reads and writes these values in.
        public static System.Threading.Tasks.Task<bool> GetAutoConnectAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => AutoConnect, token);
        /// <summary>
        /// The token is only passed to Task.Run, so cancelling it stops a read that has not started
        /// yet; a read already running finishes anyway.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> GetIsAutoAnswerAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => IsAutoAnswer, token);
        public static System.Threading.Tasks.Task<int> GetNumberAnswerAutoAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => NumberAnswerAuto, token);
        public static System.Threading.Tasks.Task<short> GetNumberPortAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => NumberPort, token);
        public static System.Threading.Tasks.Task<long> GetSpeedPortAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => SpeedPort, token);
        /// <summary>
        /// These setters run on the caller's thread. Each assignment calls a stored procedure
        /// through ReadSettings.SetValue, which then empties the cached table so the next read
        /// reloads it.
        /// </summary>
        public static void SetAutoConnect(bool value) => AutoConnect = value;
        public static void SetIsAutoAnswer(bool value) => IsAutoAnswer = value;
        public static void SetNumberAnswerAuto(int value) => NumberAnswerAuto = value;
        public static void SetNumberPort(short value) => NumberPort = value;
        public static void SetSpeedPort(long value) => SpeedPort = value;
    }
}
