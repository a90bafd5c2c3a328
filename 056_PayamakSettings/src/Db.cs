/*
 * Holds the database and serial-link settings as static properties. Most of them read and write
 * text through ReadSettings under fixed keys, with flags stored as bool text and read with true as
 * the default. The new-message, call, delivery and sent flags go through Registry instead.
 * BaudRate and DbName derive their values from stored text. When that text cannot be parsed, they
 * log the exception and fall back to 115200 or an empty string. The async wrappers run the same
 * getters and setters on the thread pool.
 */
using System;
using PayamakSettings.DalnenorSettings;
using PacketParser;
using PacketParser.Entities;
using System.Data.SqlClient;
using PayamakDAL;

namespace PayamakSettings
{
	public class Db
	{
		private static string _hesabdariConnectionString = "";
		public static string HesabdariConnectionString
		{
			get => ReadSettings.GetValue("CN_Hesabdari");
			set => ReadSettings.SetValue("CN_Hesabdari", value);
		}
		public static bool Hesabdari
		{
			get => ReadSettings.GetBoolValue("chbh", true);
			set => ReadSettings.SetValue("chbh", value.ToString());
		}
		public static bool AutoConnect
		{
			get => ReadSettings.GetBoolValue("AutoConnect", true);
			set => ReadSettings.SetValue("AutoConnect", value.ToString());
		}
		public static bool IsAutoAnswer
		{
			get => ReadSettings.GetBoolValue("AutoAnswer", true);
			set => ReadSettings.SetValue("AutoAnswer", value.ToString());
		}
		public static string AutoAnswerFile
		{
			get => ReadSettings.GetValue("AutoAnswerFile");
			set => ReadSettings.SetValue("AutoAnswerFile", value);
		}
		public static short NumberPort
		{
			get => ReadSettings.GetValue("PortNumber").ParseToShort();
			set => ReadSettings.SetValue("PortNumber", value.ToString());
		}
		/// <summary>
		/// Empty text means nothing is saved and gives 115200 without logging. "9600" parses to
		/// 9600. Text such as "fast", or a number beyond long's range, makes long.Parse throw; that
		/// is logged through WebErrorLog and also yields 115200.
		/// </summary>
		public static long BaudRate
		{
			get
			{
				try
				{
					var data = ReadSettings.GetValue("BaudRate");
					return data == "" ? 115200 : long.Parse(data);
				}
				catch (Exception ex)
				{
					WebErrorLog.ErrorLogInstance.StartLog(ex);
					return 115200;
				}
			}
			set => ReadSettings.SetValue("BaudRate", value.ToString());
		}



		public static string Version { get; set; }
		public static DateTime DateM { get; set; }

		private static string _db = "";

		/// <summary>
		/// Recomputed on every read from ClsConnection.ConnectionString: for "Data Source=.;Initial
		/// Catalog=Sms" the builder's InitialCatalog is "Sms", which is also kept in _db. A
		/// malformed string makes the builder throw, and the getter logs it and returns an empty
		/// string.
		/// </summary>
		public static string DbName
		{
			get
			{
				try
				{
					_conn = _cn;
					var c = new SqlConnectionStringBuilder(ClsConnection.ConnectionString);
					_db = c.InitialCatalog;
					return _db;
				}
				catch (Exception exception)
				{
					WebErrorLog.ErrorLogInstance.StartLog(exception);
					return "";
				}
			}
		}





		private static string _cn = "";
		private static string _conn = "";


		/// <summary>
		/// These four flags are read and written with Registry.ReadBool and Registry.Write rather
		/// than ReadSettings, and their getters pass no default value.
		/// </summary>
		public static bool NewMessage
		{
			get => Registry.ReadBool("NewMessage");
			set => Registry.Write("NewMessage", value);
		}
		public static bool NewCall
		{
			get => Registry.ReadBool("NewCall");
			set => Registry.Write("NewCall", value);
		}
		public static bool NewDelivery
		{
			get => Registry.ReadBool("NewDelivery");
			set => Registry.Write("NewDelivery", value);
		}
		public static bool SentMessage
		{
			get => Registry.ReadBool("SentMessage");
			set => Registry.Write("SentMessage", value);
		}



		public static int Sqlcndef = 1;



	

        // The forms the settings window (PayamakUi's FrmSetting) reads and writes these values in.
        public static System.Threading.Tasks.Task<string> GetAutoAnswerFileAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => AutoAnswerFile, token);
        public static System.Threading.Tasks.Task<bool> GetAutoConnectAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => AutoConnect, token);
        /// <summary>
        /// The awaited value is 115200 when the stored text is empty or unparsable, because the
        /// getter catches the parse failure itself.
        /// </summary>
        public static System.Threading.Tasks.Task<long> GetBaudRateAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => BaudRate, token);
        public static System.Threading.Tasks.Task<bool> GetIsAutoAnswerAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => IsAutoAnswer, token);
        public static System.Threading.Tasks.Task<short> GetNumberPortAsync(System.Threading.CancellationToken token = default) => System.Threading.Tasks.Task.Run(() => NumberPort, token);
        /// <summary>
        /// Setters take no token; the returned task finishes once the value is written, and an
        /// exception thrown while writing is captured in the task and rethrown when it is awaited.
        /// </summary>
        public static System.Threading.Tasks.Task SetAutoAnswerFileAsync(string value) => System.Threading.Tasks.Task.Run(() => AutoAnswerFile = value);
        public static System.Threading.Tasks.Task SetAutoConnectAsync(bool value) => System.Threading.Tasks.Task.Run(() => AutoConnect = value);
        public static System.Threading.Tasks.Task SetBaudRateAsync(long value) => System.Threading.Tasks.Task.Run(() => BaudRate = value);
        public static System.Threading.Tasks.Task SetIsAutoAnswerAsync(bool value) => System.Threading.Tasks.Task.Run(() => IsAutoAnswer = value);
        public static System.Threading.Tasks.Task SetNumberPortAsync(short value) => System.Threading.Tasks.Task.Run(() => NumberPort = value);
    }
}
