/*
 * Lock-related permissions, mostly boolean switches with Persian labels that start true. They
 * cover expiry dates, activation codes, customer lists, lock creation and editing, block states,
 * serial printing, version display, subscription, tariff and POS editing. DepartmentAccessLevel
 * holds one as LockSettingAccess.
 */
using System;
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;
using Newtonsoft.Json;

namespace PacketParser.Access.Activation
{
    public class LockSettingAccess
    {
        [PersianName("تغییر تاریخ انقضا")]
        [DefaultValue(true)]
        public bool ChangeExpiredDate { get; set; } = true;

        [PersianName("کد فعال سازی")]
        [DefaultValue(true)]
        public bool ActiveCode { get; set; } = true;

        [PersianName("لیست مشتریان")]
        [DefaultValue(true)]
        public bool CustomerList { get; set; } = true;

        [PersianName("ایجاد قفل")]
        [DefaultValue(true)]
        public bool LockCreate { get; set; } = true;

        [PersianName("ویرایش قفل")]
        [DefaultValue(true)]
        public bool LockEdit { get; set; } = true;

        [PersianName("ویرایش تاریخ انقضا")]
        [DefaultValue(true)]
        public bool LockExpireDateEdit { get; set; } = true;

        [PersianName("مسدودی قفل")]
        [DefaultValue(true)]
        public bool LockFailed { get; set; } = true;

        [PersianName("خارج کردن قفل از مسدودی")]
        [DefaultValue(true)]
        public bool LockBlock { get; set; } = true;

        [PersianName("جست و جو قفل")]
        [DefaultValue(true)]
        public bool LockUnBlock { get; set; } = true;

        [PersianName("چاپ سریال قفل")]
        [DefaultValue(true)]
        public bool LockSerialPrint { get; set; } = true;


        /// <summary>
        /// Obsolete with error set to true, so any code that uses it fails to compile. JsonIgnore
        /// keeps Json.NET from writing it or reading it, so stored data that has this key leaves it
        /// untouched. Its type is string, unlike the boolean flags around it.
        /// </summary>
        [Obsolete("", true)]
        [JsonIgnore]
        public string LockVersionSee { get; set; } = "";

        [PersianName("نمایش ورژن قفل")]
        [DefaultValue(true)]
        public bool ShowLockVersion { get; set; } = true;

        [PersianName("ویرایش ابونمان")]
        [DefaultValue(true)]
        public bool AbonmanEdit { get; set; } = true;

        [PersianName("ویرایش تعرفه")]
        [DefaultValue(true)]
        public bool TariffEdit { get; set; } = true;
        [PersianName("ویرایش پوز(Pos)")]
        [DefaultValue(true)]
        public bool PosEdit { get; set; } = true;
    }
}
