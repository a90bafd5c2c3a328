/*
 * Each answer is a short code with its Persian message; the members from Created on are second
 * names for codes 1 to 11, and code 1 has three names.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Server's answer to a temporary customer registration or to its confirmation code.
    /// </summary>
    public enum CusTmpCmtRsp : short
    {
        /// <summary>
        /// Zero is the value of a field that was never set, so an answer that was never filled in
        /// reads as Undefined.
        /// </summary>
        [PersianName("نامشخص")]
        Undefined = 0,

        [PersianName("ثبت شد")]
        Ok = 1,

        [PersianName("کد تایید به موبایل ارسال شد")]
        SentMsgReciveMobile = 2,

        [PersianName("کد تایید به ایمیل ارسال شد")]
        SentMsgReciveEmail = 3,

        [PersianName("خطا در ارسال کد تایید")]
        ErrorSentMsg = 4,

        [PersianName("موبایل تکراری است")]
        ExistsMobile = 5,

        [PersianName("نام کاربری تکراری است")]
        ExistsUserName = 6,

        [PersianName("ایمیل تکراری است")]
        ExistsEmail = 7,

        [PersianName("درخواست یافت نشد")]
        NotFound = 8,

        [PersianName("کد تایید نادرست است")]
        BadVerification = 9,

        [PersianName("تعداد درخواست ها بیش از حد مجاز است")]
        TooManyRequests = 10,

        [PersianName("خطا در سرور")]
        ErrorInServer = 11,

        /// <summary>
        /// Other names used by callers for the same answers.
        /// </summary>
        [PersianName("ثبت شد")]
        Created = Ok,

        /// <summary>
        /// Created, NoError and Ok all equal 1, and Enum.ToString of 1 may return any of them, so
        /// compare values, not names.
        /// </summary>
        [PersianName("ثبت شد")]
        NoError = Ok,

        [PersianName("کد تایید به موبایل ارسال شد")]
        SMS_Sent = SentMsgReciveMobile,

        [PersianName("کد تایید به ایمیل ارسال شد")]
        EMail_Sent = SentMsgReciveEmail,

        [PersianName("خطا در ارسال کد تایید")]
        PanelProblem = ErrorSentMsg,

        [PersianName("موبایل تکراری است")]
        DuplicateMobile = ExistsMobile,

        [PersianName("نام کاربری تکراری است")]
        DuplicateUser = ExistsUserName,

        [PersianName("ایمیل تکراری است")]
        DuplicateEMail = ExistsEmail,

        /// <summary>
        /// Error is code 8 (NotFound), not a general failure; a server fault is code 11.
        /// </summary>
        [PersianName("درخواست یافت نشد")]
        Error = NotFound,

        [PersianName("کد تایید نادرست است")]
        IncorrectCode = BadVerification,

        [PersianName("تعداد درخواست ها بیش از حد مجاز است")]
        SMSLimitation = TooManyRequests,

        /// <summary>
        /// ServerFailed and ErrorInServer are both 11, so one switch cannot list both as separate
        /// cases.
        /// </summary>
        [PersianName("خطا در سرور")]
        ServerFailed = ErrorInServer,
    }
}
