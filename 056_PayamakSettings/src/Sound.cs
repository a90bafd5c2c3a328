/*
 * Sound options for four cases (send, receive, call, delivery) are kept as settings rows under
 * short keys. Each case has a file path and an on/off switch. Paths come back as the stored text,
 * or "" when absent, and switches default to on when their row is missing or blank. The wrappers
 * at the end run each accessor on the thread pool, except the receive switch's setter, which runs
 * on the caller's thread.
 */
using PayamakSettings.DalnenorSettings;

namespace PayamakSettings
{
    public class Sound
    {
        /// <summary>
        /// Saved through SetValue, which trims the text, so a path with leading or trailing spaces
        /// reads back without them.
        /// </summary>
        public static string PathSend
        {
            get { return ReadSettings.GetValue("PS1"); }
            set { ReadSettings.SetValue("PS1", value); }
        }
        /// <summary>
        /// Defaults to true. Stored text that bool.TryParse rejects (it accepts "True"/"False" in
        /// any case) reads as false.
        /// </summary>
        public static bool IsPlaySend
        {
            get { return ReadSettings.GetBoolValue("PS2", true); }
            set { ReadSettings.SetValue("PS2", value.ToString()); }
        }

        /// <summary>
        /// An empty result can mean no row, two matching rows or a lost database connection,
        /// because GetValue returns "" for all of them.
        /// </summary>
        public static string PathRecieve
        {
            get { return ReadSettings.GetValue("PR1"); }
            set { ReadSettings.SetValue("PR1", value); }
        }
        public static bool IsPlayRecieve
        {
            get { return ReadSettings.GetBoolValue("PR2", true); }
            set { ReadSettings.SetValue("PR2", value.ToString()); }
        }


        public static string PathCall
        {
            get { return ReadSettings.GetValue("PC1"); }
            set { ReadSettings.SetValue("PC1", value); }
        }
        /// <summary>
        /// Same rules as IsPlaySend, stored under PC2.
        /// </summary>
        public static bool IsPlayCall
        {
            get { return ReadSettings.GetBoolValue("PC2", true); }
            set { ReadSettings.SetValue("PC2", value.ToString()); }
        }

        public static string PathDelivery
        {
            get { return ReadSettings.GetValue("PD1"); }
            set { ReadSettings.SetValue("PD1", value); }
        }
        public static bool IsPlaydelivery
        {
            get { return ReadSettings.GetBoolValue("PD2", true); }
            set { ReadSettings.SetValue("PD2", value.ToString()); }
        }
    

        // The forms the settings window (PayamakUi's FrmSetting) reads and writes these values in.
        public static System.Threading.Tasks.Task<bool> GetIsPlayCallAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => IsPlayCall, token);
        /// <summary>
        /// Cancelling the token only prevents a read that has not started; once running, the read
        /// completes.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> GetIsPlayRecieveAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => IsPlayRecieve, token);
        public static System.Threading.Tasks.Task<bool> GetIsPlaySendAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => IsPlaySend, token);
        public static System.Threading.Tasks.Task<bool> GetIsPlaydeliveryAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => IsPlaydelivery, token);
        public static System.Threading.Tasks.Task<string> GetPathCallAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => PathCall, token);
        public static System.Threading.Tasks.Task<string> GetPathDeliveryAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => PathDelivery, token);
        public static System.Threading.Tasks.Task<string> GetPathRecieveAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => PathRecieve, token);
        public static System.Threading.Tasks.Task<string> GetPathSendAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => PathSend, token);
        /// <summary>
        /// Each setter task completes normally even when saving fails, because SetValue logs and
        /// swallows errors. Re-reading the value is the only way to confirm it was stored.
        /// </summary>
        public static System.Threading.Tasks.Task SetIsPlayCallAsync(bool value) => System.Threading.Tasks.Task.Run(() => IsPlayCall = value);
        /// <summary>
        /// This one writes synchronously, so the database call blocks the caller until SetValue
        /// finishes.
        /// </summary>
        public static void SetIsPlayRecieve(bool value) => IsPlayRecieve = value;
        public static System.Threading.Tasks.Task SetIsPlaySendAsync(bool value) => System.Threading.Tasks.Task.Run(() => IsPlaySend = value);
        public static System.Threading.Tasks.Task SetIsPlaydeliveryAsync(bool value) => System.Threading.Tasks.Task.Run(() => IsPlaydelivery = value);
        public static System.Threading.Tasks.Task SetPathCallAsync(string value) => System.Threading.Tasks.Task.Run(() => PathCall = value);
        public static System.Threading.Tasks.Task SetPathDeliveryAsync(string value) => System.Threading.Tasks.Task.Run(() => PathDelivery = value);
        public static System.Threading.Tasks.Task SetPathRecieveAsync(string value) => System.Threading.Tasks.Task.Run(() => PathRecieve = value);
        public static System.Threading.Tasks.Task SetPathSendAsync(string value) => System.Threading.Tasks.Task.Run(() => PathSend = value);
    }
}
