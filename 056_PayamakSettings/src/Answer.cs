/*
 * Exposes the automatic-reply settings as static properties that read and write a shared key/value
 * store through ReadSettings, each under a short fixed key. The two templates come back as stored
 * text. The four flags are saved as bool text and read back with true passed as the default. The
 * async getters run these same property reads on the thread pool.
 */
using PayamakSettings.DalnenorSettings;
using PacketParser;
using PacketParser.Entities;


namespace PayamakSettings
{
	public class Answer
	{
		public static string TemplateCall
		{
			get => ReadSettings.GetValue("TC");
			set => ReadSettings.SetValue("TC", value);
		}

		public static string TemplateMsg
		{
			get => ReadSettings.GetValue("TM");
			set => ReadSettings.SetValue("TM", value);
		}
		/// <summary>
		/// Setters store value.ToString(), which gives "True" or "False", so each flag sits as text
		/// beside the templates; reads pass true as the fallback to GetBoolValue.
		/// </summary>
		public static bool IsCall
		{
			get => ReadSettings.GetBoolValue("IsC", true);
			set => ReadSettings.SetValue("IsC", value.ToString());
		}
		public static bool IsMsg
		{
			get => ReadSettings.GetBoolValue("IsM", true);
			set => ReadSettings.SetValue("IsM", value.ToString());
		}
		public static bool IsByCall
		{
			get => ReadSettings.GetBoolValue("IsBC", true);
			set => ReadSettings.SetValue("IsBC", value.ToString());
		}
		public static bool IsByMsg
		{
			get => ReadSettings.GetBoolValue("IsBM", true);
			set => ReadSettings.SetValue("IsBM", value.ToString());
		}
	

        // The forms the settings window (PayamakUi's FrmSetting) reads and writes these values in.
        public static System.Threading.Tasks.Task<bool> GetIsByCallAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => IsByCall, token);
        /// <summary>
        /// The token is handed to Task.Run, so cancelling it only stops a read that has not started
        /// yet; once running, the property read completes and its value is returned.
        /// </summary>
        public static System.Threading.Tasks.Task<bool> GetIsByMsgAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => IsByMsg, token);
        public static System.Threading.Tasks.Task<bool> GetIsCallAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => IsCall, token);
        public static System.Threading.Tasks.Task<bool> GetIsMsgAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => IsMsg, token);
        public static System.Threading.Tasks.Task<string> GetTemplateCallAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => TemplateCall, token);
        public static System.Threading.Tasks.Task<string> GetTemplateMsgAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => TemplateMsg, token);
    }
}
