/*
 * Holds the permission switches for transfers between warehouses. Most actions come in two forms:
 * one whose label covers all users' transfers, and a _Self form limited to the user's own. Delete,
 * edit, print and report can therefore each be granted for everyone's records or only for one's
 * own. Two more switches cover seeing the kardex price and changing item prices, and all of them
 * start true.
 */
using System.ComponentModel;

namespace PacketParser.Access
{
    public class HavaleBeyneAnbarAccess
    {

        #region HavaleBeyneAnbar
        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("صدور حواله بین انبارها")]
        public bool HavaleBeyneAnbar_Insert { get; set; } = true;

        /// <summary>
        /// The all-users and _Self switches are independent properties, and nothing here makes one
        /// imply the other, so a caller deciding by ownership has to read both.
        /// </summary>
        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("حذف حواله بین انبارها (کلیه کاربران) ")]
        public bool HavaleBeyneAnbar_Delete { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("ویرایش حواله بین انبارها (کلیه کاربران) ")]
        public bool HavaleBeyneAnbar_Update { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("ویرایش حواله بین انبارها(فقط خودش) ")]
        public bool HavaleBeyneAnbar_Update_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("حذف حواله بین انبارها(فقط خودش) ")]
        public bool HavaleBeyneAnbar_Delete_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("چاپ حواله بین انبارها (کلیه کاربران) ")]
        public bool HavaleBeyneAnbar_Print { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("چاپ حواله بین انبارها(فقط خودش) ")]
        public bool HavaleBeyneAnbar_Print_Self { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("گزارش گیری حواله بین انبارها (کلیه کاربران) ")]
        public bool HavaleBeyneAnbar_Report { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("گزارش گیری حواله بین انبارها(فقط خودش) ")]
        public bool HavaleBeyneAnbar_ReportSelf { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("مشاهده فی کاردکس در حواله بین انبارها ")]
        public bool HavaleBeyneAnbar_KardexPrice { get; set; } = true;

        /// <summary>
        /// This name lacks the HavaleBeyneAnbar_ prefix its siblings carry, so a search by that
        /// prefix will not find it.
        /// </summary>
        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("تغییر قیمت اقلام حواله بین انبارها")]
        public bool EditPrice { get; set; } = true;
        #endregion
    }
}
