/*
 * Small enums for how a number is compared in a filter, a messaging session's state, where a
 * search string must match, how activation is done, and which web-message call a log entry
 * records.
 */
using System.Collections.Generic;
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum ENNumberSelectionType : short
    {
        /// <summary>
        /// Equel through List are 0 to 4; the filter members after them continue from 5 to 10.
        /// </summary>
        Equel = 0,
        MoreThan = 1,
        LessThan = 2,
        Between = 3,
        List = 4,
        // The journal filter's debit and credit boxes start on it (frmRoznameFilter).
        NotEqual = 5,
        // The voucher-number kinds the trial-balance filter (frmAccountBallanceFilterNew) reads.
        All = 6,
        FirstToCurrent = 7,
        All1ToSoH = 8,
        FromTo = 9,
        Selected = 10
    }

    public enum ENSessionStatus : short
    {
        /// <summary>
        /// Session states start at 1, so a default 0 matches no member.
        /// </summary>
        [PersianName("سشن مشکل دارد")] Faild = 1,
        [PersianName("قادر به ارسال پیام")] Ready = 2
    }

    public enum ENStringSearchPosition : short
    {
        Start = 0,
        Finish = 1,
        Contain = 2,
        Match = 3
    }

    public enum ENTypeActivation
    {
        Tel,
        SMS,
        Net
    }

    public enum ENWebMessageLogActionType : short
    {
        [PersianName("ارسال پیام")]
        SendMessage = 0,

        [PersianName("بررسی وضعیت")]
        CheckStatus = 1,

        [PersianName("شروع لاگین")]
        StartLogin = 2,

        [PersianName("احراز هویت")]
        VerifyLogin = 3,

        [PersianName("حذف سشن")]
        DeleteSession = 4
    }
}
