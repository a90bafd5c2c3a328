/*
 * Holds the SMS-related accounting options as plain properties. These include a text pattern and a
 * PayamakSendStatus for each document kind and recipient, flags for sending after inserts and
 * updates, message templates, scheduling numbers and connection values. Several template getters
 * write a built-in default text into their field when they find it empty, and Payamak_Manage_Dore
 * raises anything under 30 to 30 when read, so reading the object can change its stored state. The
 * DefaultValue attributes only describe defaults; the real starting values come from property
 * initializers or the type defaults.
 */
using PacketParser.Entities;
using System.ComponentModel;

namespace PacketParser.Settings.Accounting
{
    public class PayamakSettings
    {
        /// <summary>
        /// Backing fields for the self-defaulting properties below. A null or empty template field
        /// means the built-in text is used and stored on the next read.
        /// </summary>
        private string _sellMessage;
        private string _sellMessageMotafareghe;
        private string _checkMMessage;
        private string _checkShMessage;
        private string _gnMessage;
        private string _receptionMessage;
        private int _payamakManageDore;

        /// <summary>
        /// Each document kind (Sell, BackSell, PishFactor, Daryaft, Pardakht) has a Manager and an
        /// Account pattern, and each pattern has its own PayamakSendStatus. Pattern and status are
        /// set independently, so a pattern can be stored while its status is left unchanged.
        /// </summary>
        public string SellManagerPattern { get; set; }
        public PayamakSendStatus SellManagerStatus { get; set; }
        public string SellAccountPattern { get; set; }
        public PayamakSendStatus SellAccountStatus { get; set; }
        public string BackSellManagerPattern { get; set; }
        public PayamakSendStatus BackSellManagerStatus { get; set; }
        public string BackSellAccountPattern { get; set; }
        public PayamakSendStatus BackSellAccountStatus { get; set; }
        public string PishFactorManagerPattern { get; set; }
        public PayamakSendStatus PishFactorManagerStatus { get; set; }
        public string PishFactorAccountPattern { get; set; }
        public PayamakSendStatus PishFactorAccountStatus { get; set; }
        public string DaryaftManagerPattern { get; set; }
        public PayamakSendStatus DaryaftManagerStatus { get; set; }
        public string DaryaftAccountPattern { get; set; }
        public PayamakSendStatus DaryaftAccountStatus { get; set; }
        public string PardakhtManagerPattern { get; set; }
        public PayamakSendStatus PardakhtManagerStatus { get; set; }

        public string PardakhtAccountPattern { get; set; }

        public PayamakSendStatus PardakhtAccountStatus { get; set; }

        /// <summary>
        /// DefaultValue(false) matches the default of bool, so no initializer is needed; the
        /// attribute itself assigns nothing.
        /// </summary>
        [DefaultValue(false)]
        public bool SendAfterSell { get; set; }

        [DefaultValue(false)]
        public bool SendAfterSell_Insert { get; set; }

        [DefaultValue(false)]
        public bool SendAfterSell_Update { get; set; }

        public string SellMessage
        {
            // Lazy default: when the field is null or empty, the getter writes the default
            // template into it and returns it. Assigning an empty string therefore restores the
            // default on the next read, and after one read the field is no longer empty.
            get
            {
                if (string.IsNullOrEmpty(_sellMessage))
                {
                    _sellMessage = "[نام مشتری] از خرید شما متشکریم";
                }
                return _sellMessage;
            }
            set => _sellMessage = value;
        }

        /// <summary>
        /// Same lazy default as SellMessage, with an identical starting text, but kept in its own
        /// field so the two can differ.
        /// </summary>
        public string SellMessage_Motafareghe
        {
            get
            {
                if (string.IsNullOrEmpty(_sellMessageMotafareghe))
                {
                    _sellMessageMotafareghe = "[نام مشتری] از خرید شما متشکریم";
                }
                return _sellMessageMotafareghe;
            }
            set => _sellMessageMotafareghe = value;
        }

        public int Account_ID { get; set; }

        [DefaultValue(false)]
        public bool SendCheckM { get; set; }

        /// <summary>
        /// The default text carries bracketed placeholders and is stored the first time the getter
        /// finds the field empty.
        /// </summary>
        public string CheckM_Message
        {
            get
            {
                if (string.IsNullOrEmpty(_checkMMessage))
                {
                    _checkMMessage = "[نام طرف حساب] شما یک چک به شماره ی [شماره چک] ، به تاریخ [تاریخ چک] و به مبلغ [مبلغ چک] نزد این شرکت ودیعه دارید. لطفا اقدام لازم را مبذول فرمایید با تشکر ";
                }
                return _checkMMessage;
            }
            set => _checkMMessage = value;
        }

        [DefaultValue(false)]
        public bool SendCheckSH { get; set; }

        /// <summary>
        /// Like CheckM_Message, but the default is a regular string literal, so its \r\n pairs are
        /// real line breaks.
        /// </summary>
        public string CheckSH_Message
        {
            get
            {
                if (string.IsNullOrEmpty(_checkShMessage))
                {
                    _checkShMessage = "[نام طرف حساب]\r\nشما یک فقره چک به شماره:[شماره چک] تاریخ:[تاریخ چک] مبلغ:[مبلغ چک]\r\nنزد این شرکت ودیعه دارید\r\nلطفا اقدام لازم را مبذول فرمایید\r\nبا(تشکر)\r\n";
                }
                return _checkShMessage;
            }
            set => _checkShMessage = value;
        }

        [DefaultValue(false)]
        public bool SendGN { get; set; }

        /// <summary>
        /// Lazy default, as with the other templates.
        /// </summary>
        public string GN_Message
        {
            get
            {
                if (string.IsNullOrEmpty(_gnMessage))
                {
                    _gnMessage = "مشترک گرامی [طرف حساب] تاریخ اتمام گارانتی محصول شما [تاریخ اتمام گارانتی] می باشد";
                }
                return _gnMessage;
            }
            set => _gnMessage = value;
        }

        [DefaultValue(false)]
        public bool CheckAghsat_Auto { get; set; }

        /// <summary>
        /// The initializer sets 3 and DefaultValue(3) mirrors it; changing one without the other
        /// makes the declared default disagree with the real starting value.
        /// </summary>
        [DefaultValue(3)]
        public int CheckAghsat_DaysAutoCount { get; set; } = 3;

        [DefaultValue(false)]
        public bool CheckAghsat_Insert { get; set; }

        [DefaultValue(false)]
        public bool CheckAghsat_Update { get; set; }

        [DefaultValue(false)]
        public bool SendGhestM_Moavagh { get; set; }

        [DefaultValue(false)]
        public bool SendGhestM { get; set; }

        /// <summary>
        /// Unlike the templates above, GhestM_Message, GhestM_PayamakMoavagh and GhestSH_Message
        /// have no fallback text and stay null until assigned.
        /// </summary>
        public string GhestM_Message { get; set; }

        /// <summary>
        /// Kept as a plain string, so no date parsing or validation happens here.
        /// </summary>
        public string GhestM_PayamakMoavagh_LastSendtDateSH { get; set; }

        public string GhestM_PayamakMoavagh { get; set; }

        [DefaultValue(false)]
        public bool SendGhestSH { get; set; }

        public string GhestSH_Message { get; set; }

        [DefaultValue(false)]
        public bool SendPayamak_Manage { get; set; }
        public string Payamak_Manage_Message { get; set; }
        public string Payamak_Manage_Mobile { get; set; }
        [DefaultValue(false)]
        public bool Payamak_Manage_SendHour { get; set; }

        /// <summary>
        /// Payamak_Manage_Hour starts at 12 and Payamak_Manage_Min at 0. Neither is range-checked,
        /// so values outside a clock range are stored as given.
        /// </summary>
        [DefaultValue(12)]
        public int Payamak_Manage_Hour { get; set; } = 12;

        public int Payamak_Manage_Min { get; set; }

        /// <summary>
        /// The getter enforces a minimum of 30. A stored 10, 0 or -5 is replaced by 30 and written
        /// back, while 45 is returned unchanged. The setter accepts any int, so the clamp shows
        /// only on read.
        /// </summary>
        public int Payamak_Manage_Dore
        {
            get => _payamakManageDore < 30 ? (_payamakManageDore = 30) : _payamakManageDore;
            set => _payamakManageDore = value;
        }

        /// <summary>
        /// Starts true through its initializer, matching DefaultValue(true).
        /// </summary>
        [DefaultValue(true)]
        public bool ShowForm { get; set; } = true;

        [DefaultValue(false)]
        public bool SendAfterReception { get; set; }
        [DefaultValue(false)]
        public bool RunAfterInitializeProgram { get; set; }

        [DefaultValue(false)]
        public bool SendAfterReception_Insert { get; set; }

        [DefaultValue(false)]
        public bool SendAfterReception_Update { get; set; }

        /// <summary>
        /// Lazy default, as with SellMessage.
        /// </summary>
        public string ReceptionMessage
        {
            get
            {
                if (string.IsNullOrEmpty(_receptionMessage))
                {
                    _receptionMessage = "[نام مشتری] مانده فعلی حساب شما [حساب فعلی]";
                }
                return _receptionMessage;
            }
            set => _receptionMessage = value;
        }

        public System.Guid Payamak_SelectionCust_ID { get; set; } = System.Guid.Empty;

        /// <summary>
        /// The occasions (birthdays, holidays...) whose greeting messages are sent, each with its
        /// pattern and send window.
        /// </summary>
        public System.Collections.Generic.List<PacketParser.BusinessLayer.Models.OccasionCalendarModel> OccasionCalendar { get; set; } = new System.Collections.Generic.List<PacketParser.BusinessLayer.Models.OccasionCalendarModel>();
        // Read and written by the accounting settings window (FrmSettings).
        public string BaseHubIp { get; set; }
        /// <summary>
        /// These properties have no DefaultValue attribute or initializer, so they start at null,
        /// 0, false or the enum's zero value.
        /// </summary>
        public string SetupIp { get; set; }
        public string ServerConnectionString { get; set; }
        public int BaseHubPort { get; set; }
        /// <summary>
        /// The Pardakht and Reception settings come in a normal and an _Enteghal form. Each form
        /// has separate insert and update flags, a message and a status.
        /// </summary>
        public bool SendAfterPardakht_Insert { get; set; }
        public bool SendAfterPardakht_Update { get; set; }
        public string PardakhtMessage { get; set; }
        public PayamakSendStatus LotteryStatus { get; set; }
        public bool SendAfterPardakht_Insert_Enteghal { get; set; }
        public bool SendAfterPardakht_Update_Enteghal { get; set; }
        public string PardakhtEnteghalMessage { get; set; }
        public PayamakSendStatus PardakhtEnteghalStatus { get; set; }
        public bool SendAfterReception_Insert_Enteghal { get; set; }
        public bool SendAfterReception_Update_Enteghal { get; set; }
        public string ReceptionEnteghalMessage { get; set; }
        public PayamakSendStatus ReceptionEnteghalStatus { get; set; }
        /// <summary>
        /// Three product alerts (Negative, Ziro, OrderPoint) each pair a message with a send flag;
        /// nothing here requires a non-empty message when the flag is set.
        /// </summary>
        public string ProductNegativeMessage { get; set; }
        public bool ProductNegativeSend { get; set; }
        public string ProductZiroMessage { get; set; }
        public bool ProductZiroSend { get; set; }
        public string ProductOrderPointMessage { get; set; }
        public bool ProductOrderPointSend { get; set; }
        
    }
}
