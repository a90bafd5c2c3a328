using Newtonsoft.Json.Linq;
using PacketParser.EventArgs;
using PacketParser.HttpClients;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace PacketParser.Entities
{
    /// <summary>
    /// A report sent to a Telegram chat through a bot (Config: the bot's key and the chat). The
    /// Get*_bot factories give a message for each of the program's report chats. Sent2web sends
    /// in the background; a message sent again under the same Guid replaces the text sent before.
    /// The same class is the receiver of the TelegramMessage packets.
    /// </summary>
    [Serializable]
    public class WebTelegramMessage : Serializable<WebTelegramMessage>
    {
        /// <summary>
        /// Telegram allows at most this many characters in one message; longer texts are sent in
        /// parts.
        /// </summary>
        private const int MaxMessageLength = 4096;
        private const string BotToken = "YOUR_BOT_TOKEN";

        /// <summary>
        /// The messages sent so far under a Guid, by bot and Guid, so the next send replaces them.
        /// </summary>
        private static readonly ConcurrentDictionary<string, long> SentMessageIds = new ConcurrentDictionary<string, long>();

        public WebTelegramMessage()
        {
        }

        public WebTelegramMessage(WebTelegramConfig config)
        {
            Config = config;
        }

        /// <summary>
        /// Base address of the bot API: the PACKETPARSER_TELEGRAM_API_URL environment variable when
        /// it is set (to send through another server), else Telegram's own.
        /// </summary>
        public static string TelegramApiUrl { get; set; } = Environment.GetEnvironmentVariable("PACKETPARSER_TELEGRAM_API_URL") ?? "https://api.telegram.org/";

        /// <summary>
        /// Who runs this program, for the texts of the reports; set by the program.
        /// </summary>
        public static string UserInfo { get; set; }

        public WebTelegramConfig Config { get; set; }
        public string Message { get; set; } = "";
        public Guid Guid { get; set; } = Guid.NewGuid();

        public event Func<object, ConnectionEventArgs<WebTelegramMessage>, Task> OnSendRequest;

        #region Bots

        private static WebTelegramMessage Bot(string chat) =>
            new WebTelegramMessage(new WebTelegramConfig { ApiKey = BotToken, ContactInfo = chat, contactType = EnTelegramType.Chanel });

        public static WebTelegramMessage Get_UnseenErrors_bot() => Bot("YOUR_UNSEEN_ERRORS_CHAT_ID");
        public static WebTelegramMessage GetNp_UnseenErrors_bot() => Bot("YOUR_UNSEEN_ERRORS_CHAT_ID");
        public static WebTelegramMessage Get_QueryTimedOut_bot() => Bot("YOUR_QUERY_TIMED_OUT_CHAT_ID");
        public static WebTelegramMessage GetNp_ErrorHanlerUnhandled_bot() => Bot("YOUR_UNHANDLED_ERRORS_CHAT_ID");
        public static WebTelegramMessage GetNp_SupportCallCenterAlarm_bot() => Bot("YOUR_SUPPORT_CALL_CENTER_CHAT_ID");
        public static WebTelegramMessage GetNp_AdministratorCallCenterAlarm_bot() => Bot("YOUR_ADMIN_CALL_CENTER_CHAT_ID");
        public static WebTelegramMessage GetAttendanceRealTimeMonitoring_bot() => Bot("YOUR_ATTENDANCE_MONITORING_CHAT_ID");
        public static WebTelegramMessage GetWebServiceMonitoring_bot() => Bot("YOUR_WEB_SERVICE_MONITORING_CHAT_ID");
        public static WebTelegramMessage GetNp_ServerMessaging_bot() => Bot("YOUR_SERVER_MESSAGING_CHAT_ID");
        public static WebTelegramMessage GetNp_Advertise_bot() => Bot("YOUR_ADVERTISE_CHAT_ID");
        public static WebTelegramMessage GetNp_Lk_bot() => Bot("YOUR_LK_CHAT_ID");
        public static WebTelegramMessage GetNp_DaldaRo_Android_sms_Parser_bot() => Bot("YOUR_SMS_PARSER_CHAT_ID");
        public static WebTelegramMessage GetHotelAsa_bot() => Bot("YOUR_HOTEL_CHAT_ID");
        public static WebTelegramMessage ContactUs_bot() => Bot("YOUR_CONTACT_US_CHAT_ID");

        #endregion Bots

        /// <summary>
        /// Adds a line to Message, for a later Sent2web().
        /// </summary>
        public void AppendLine(string line)
        {
            Message = (Message ?? "") + line + "\r\n";
        }

        /// <summary>
        /// Sends the text (Message when none is given) in the background, under the guid (Guid when
        /// none is given). Failures are only logged, so a report never breaks its caller.
        /// </summary>
        public void Sent2web(string message = null, Guid? guid = null)
        {
            var text = message ?? Message;
            var key = guid ?? Guid;
            var config = Config;
            SafeTask.Run(() => SendAsync(config, text, key));
        }

        private static async Task SendAsync(WebTelegramConfig config, string text, Guid guid)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(config?.ApiKey) || string.IsNullOrEmpty(config.ContactInfo))
                return;
            try
            {
                var chatId = config.ContactInfo;
                if (config.contactType != EnTelegramType.Mobile && !chatId.StartsWith("@") && !long.TryParse(chatId, out _))
                    chatId = "@" + chatId;

                var baseUrl = TelegramApiUrl.EndsWith("/") ? TelegramApiUrl : TelegramApiUrl + "/";
                var sentKey = config.ApiKey + "|" + chatId + "|" + guid;
                using var client = CacheableHttpClient.CreateClient();

                var parts = new List<string>();
                for (int i = 0; i < text.Length; i += MaxMessageLength)
                    parts.Add(text.Substring(i, Math.Min(MaxMessageLength, text.Length - i)));

                for (int i = 0; i < parts.Count; i++)
                {
                    var values = new Dictionary<string, string> { { "chat_id", chatId }, { "text", parts[i] } };
                    var method = "sendMessage";
                    if (i == 0 && SentMessageIds.TryGetValue(sentKey, out var messageId))
                    {
                        method = "editMessageText";
                        values.Add("message_id", messageId.ToString());
                    }

                    using var content = new FormUrlEncodedContent(values);
                    using var response = await client.PostAsync($"{baseUrl}bot{config.ApiKey}/{method}", content).ConfigureAwait(false);
                    var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        Serilog.Log.Debug("telegram {method} failed: {status} {body}", method, response.StatusCode, body);
                        return;
                    }

                    if (i == 0 && method == "sendMessage")
                    {
                        var id = JObject.Parse(body).SelectToken("result.message_id")?.Value<long>();
                        if (id.HasValue)
                            SentMessageIds[sentKey] = id.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                // Not sent to the error log: its reports may themselves go to Telegram.
                Serilog.Log.Debug(ex, "telegram message was not sent");
            }
        }

        public string GetPacketActionName(short action)
        {
            try
            {
                return ((TelegramMessageActions)action).GetDisplay();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        public string GetPacketActionEnumName(short action)
        {
            try
            {
                return ((TelegramMessageActions)action).ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        /// <summary>
        /// A send request carries the messages to send; it is raised as OnSendRequest.
        /// </summary>
        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                switch ((TelegramMessageActions)pack.PacketActions)
                {
                    case TelegramMessageActions.SendRequest:
                        await Utilities.RaiseEvent(OnSendRequest, this, new ConnectionEventArgs<WebTelegramMessage>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public override void Dispose(bool disposing)
        {
            OnSendRequest = null;
            base.Dispose(disposing);
        }
    }
}
