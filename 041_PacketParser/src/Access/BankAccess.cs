/*
 * Holds one user's bank permissions as nine boolean flags. Each is set to true by its initializer
 * and described by a matching DefaultValue(true), so a new object allows every action. The flags
 * cover viewing, editing, balances, turnover, transfers, card-reader accounts and reporting.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace PacketParser.Access
{
    /// <summary>
    /// What a user may do with bank accounts; every permission is on until turned off.
    /// </summary>
    public class BankAccess
    {
        /// <summary>
        /// The attribute does not set anything; the initializer does. Keep the two in step when
        /// changing a default.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("مشاهده بانک")]
        public bool Bank_See { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("صدور بانک")]
        public bool Bank_Insert { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ویرایش بانک (کلیه کاربران)")]
        public bool Bank_Update { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("حذف بانک (کلیه کاربران)")]
        public bool Bank_Delete { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("مشاهده موجودی بانک")]
        public bool Bank_SeeMojodi { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("مشاهده گردش بانک")]
        public bool Bank_SeeGardesh { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ثبت حواله بانکی")]
        public bool BankHavale_Save { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ثبت حساب کارتخوان")]
        public bool BankHesabPos_Save { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش بانک")]
        public bool Report { get; set; } = true;
    }
}
