namespace PacketParser.PosToPc.Belrotor.Classes
{
    /// <summary>
    /// مجموعه ای از ثوابت برای استفاده در کلاس های مصرفی
    /// </summary>
    internal static class MagicConsts
    {
        #region Consts

        /// <summary>
        /// طول پارامتر
        /// </summary>
        public static int START_LEN;

        /// <summary>
        /// بایت شروع پیام
        /// </summary>
        public static byte SERIALPOS_SNDRCV_HEADER;

        /// <summary>
        /// بایت پایان پیام
        /// </summary>
        public static byte SERIALPOS_SNDRCV_FOOTER;

        /// <summary>
        /// طول پارامتر
        /// </summary>
        public static int PCPOS_DATE_LEN;

        /// <summary>
        /// طول پارامتر
        /// </summary>
        public static int PCPOS_TIME_LEN;

        /// <summary>
        /// طول پارامتر
        /// </summary>
        public static int PCPOS_TERMINAL_LEN;

        /// <summary>
        /// طول پارامتر
        /// </summary>
        public static int PCPOS_MERCHANT_LEN;

        /// <summary>
        /// طول پارامتر
        /// </summary>
        public static int PCPOS_BILLNO_LEN;

        /// <summary>
        /// طول پارامتر
        /// </summary>
        public static int PCPOS_BILLLEN_LEN;

        /// <summary>
        /// طول پارامتر
        /// </summary>
        public static int PCPOS_CARDNO_LEN;

        /// <summary>
        /// طول پارامتر
        /// </summary>
        public static int PCPOS_TRACENO_LEN;

        /// <summary>
        /// طول پارامتر
        /// </summary>
        public static int PCPOS_REFNO_LEN;

        /// <summary>
        /// طول پارامتر
        /// </summary>
        public static int PCPOS_AMOUNT_LEN;

        /// <summary>
        /// طول پارامتر
        /// </summary>
        public static int PCPOS_RESERVE1_LEN;

        /// <summary>
        /// طول پارامتر
        /// </summary>
        public static int PCPOS_POSRES_LEN;

        /// <summary>
        /// طول پارامتر
        /// </summary>
        public static int PCPOS_SWITCHRES_LEN;

        /// <summary>
        /// طول پارامتر
        /// </summary>
        public static int PCPOS_MACNO_LEN;

        /// <summary>
        /// طول پارامتر
        /// </summary>
        public static int PCPOS_FISHSEQ_LEN;

        /// <summary>
        /// طول پارامتر
        /// </summary>
        public static int PCPOS_TRANSCODE_LEN;

        /// <summary>
        /// مقدار پیش فرض مک
        /// </summary>
        public static string PCPOS_DEFAULT_MAC;

        /// <summary>
        /// کد تراکنش خرید
        /// </summary>
        public static string PCPOS_TRANS_TRCOD;

        /// <summary>
        /// کد استعلام با شماره مرجع
        /// </summary>
        public static string PCPOS_QUERY_REFNO_TRCOD;

        /// <summary>
        /// کد استعلام با شماره فیش
        /// </summary>
        public static string PCPOS_QUERY_FISHNO_TRCOD;

        /// <summary>
        /// کد استعلام آخرین تراکنش
        /// </summary>
        public static string PCPOS_QUERY_LAST_TRCOD;

        /// <summary>
        /// کد دریافت موجودی
        /// </summary>
        public static string PCPOS_GET_BALANCE_TRCOD;

        /// <summary>
        /// نسخه پیام
        /// </summary>
        public static string PCPOS_MSG_VER;

        #endregion Consts

        #region ConstructMessage

        /// <summary>
        /// The fields are assigned in the static constructor, so every value is set before any
        /// member of the class is first used.
        /// </summary>
        static MagicConsts()
        {
            START_LEN = 4;
            // These are the frame start and end bytes, not printable characters. Changing either
            // one breaks framing with the terminal.
            SERIALPOS_SNDRCV_HEADER = 2;
            SERIALPOS_SNDRCV_FOOTER = 3;

            PCPOS_DATE_LEN = 8;
            PCPOS_TIME_LEN = 6;
            PCPOS_TERMINAL_LEN = 8;
            // These are fixed field widths in the terminal message. For example, a terminal number
            // is 8 characters and a merchant number is 9.
            PCPOS_MERCHANT_LEN = 9;
            PCPOS_BILLNO_LEN = 24;
            PCPOS_BILLLEN_LEN = 2;
            PCPOS_CARDNO_LEN = 19;
            PCPOS_TRACENO_LEN = 6;
            PCPOS_REFNO_LEN = 12;
            PCPOS_AMOUNT_LEN = 12;
            PCPOS_RESERVE1_LEN = 2;
            PCPOS_POSRES_LEN = 2;
            PCPOS_SWITCHRES_LEN = 2;
            PCPOS_MACNO_LEN = 12;
            PCPOS_FISHSEQ_LEN = 2;
            PCPOS_TRANSCODE_LEN = 2;

            // The default MAC is 16 spaces. Its length counts in the message layout, so it must
            // stay at 16.
            PCPOS_DEFAULT_MAC = "                "; //16
            PCPOS_MSG_VER = "300";

            // These are two-character transaction codes. SendTransSynch stamps the purchase code
            // "01" on its result.
            PCPOS_TRANS_TRCOD = "01";
            PCPOS_QUERY_REFNO_TRCOD = "03";
            PCPOS_QUERY_FISHNO_TRCOD = "04";
            PCPOS_QUERY_LAST_TRCOD = "05";
            PCPOS_GET_BALANCE_TRCOD = "02";
        }

        #endregion ConstructMessage
    }
}
