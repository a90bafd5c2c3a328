/*
 * Names the kinds of message, sync progress and login answer the program can report, each with a
 * Persian display name through PersianName. The values run from 1 to 19 with no gaps and are
 * stored as short.
 */
using System;
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum EnNotification : short
    {
        [PersianName("بسیار خوب")] Ok = 1,
        [PersianName("لغو")] Cancel = 2,
        [PersianName("اطلاعات")] Information = 3,
        [PersianName("خطا")] Error = 4,
        [PersianName("اخطار")] Exclamtion = 5,
        [PersianName("سوال")] question = 6,
        /// <summary>
        /// The three sync states are numbered in reverse: StartSync is 9 and EndSync is 7, so a
        /// range check on their values runs backwards.
        /// </summary>
        [PersianName("پایان سینک")] EndSync = 7,
        [PersianName("در حال سینک")] Syncing = 8,
        [PersianName("شروع سینک")] StartSync = 9,
        [PersianName("بافر")] Buffer = 10,
        [PersianName("موفق")] Success = 11,
        [PersianName("کپی")] Copy = 12,
        // States of a login answer (the tax service's login).
        [PersianName("وارد شده")] LoggedIn = 13,
        [PersianName("محدودیت دسترسی")] LimitAccess = 14,
        [PersianName("محدودیت پایگاه داده")] LimitDataBase = 15,
        [PersianName("پایان دوره آزمایشی")] ExpiredTrial = 16,
        [PersianName("پایان تاریخ اعتبار")] ExpiredDate = 17,
        [PersianName("ورود از جای دیگر")] AnotherStart = 18,
        [PersianName("اجازه ورود ندارد")] NotAllowToLogin = 19,
    }
}
