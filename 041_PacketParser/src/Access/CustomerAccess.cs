/*
 * Holds the permission switches for the persons screens: listing, adding, deleting, editing and
 * printing; the turnover and detailed account reports; the aggregated sales, purchase, return and
 * profit reports; Excel transfer; and a few lists. Each is a bool auto-property set to true by its
 * initializer, with [DefaultValue(true)] mirroring that value and PersianName supplying the label
 * a UI can show, so a new object grants the whole set.
 */
using System.ComponentModel;

namespace PacketParser.Access
{
    public class CustomerAccess
    {

        #region Customer
        /// <summary>
        /// Switches are independent: nothing here ties Customer_Insert, _Update or _Print to
        /// Customer_See, so any dependency between them has to be enforced by the code that reads
        /// them.
        /// </summary>
        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("مشاهده لیست اشخاص")]
        public bool Customer_See { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("افزودن شخص جدید")]
        public bool Customer_Insert { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("حذف اشخاص موجود")]
        public bool Customer_Delete { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("ویرایش اشخاص موجود")]
        public bool Customer_Update { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("چاپ لیست اشخاص")]
        public bool Customer_Print { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("مشاهده گزارش گردش عملکرد اشخاص")]
        public bool Customer_SeeGardesh { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("چاپ گزارش گردش عملکرد اشخاص")]
        public bool Customer_PrintGardesh { get; set; } = true;

        /// <summary>
        /// This pair, like SeeGardesh and PrintGardesh, separates viewing a report from printing
        /// it, so one can be granted without the other.
        /// </summary>
        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("مشاهده گزارش تفصیلی حساب اشخاص")]
        public bool Customer_SeeGardeshDetail { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("چاپ گزارش تفصیلی حساب اشخاص")]
        public bool Customer_PrintGardeshDetail { get; set; } = true;

        /// <summary>
        /// Only a view switch exists for this report; there is no matching print property.
        /// </summary>
        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("مشاهده گزارش ارزی حساب اشخاص")]
        public bool Customer_SeeGardeshArzi { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("دسترسی به اشخاص بخصوص")]
        public bool Customer_DastrasiBeAshkhaseKhas { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("اصلاح مانده ابتدای دوره اشخاص")]
        public bool Customer_UpdateFirstAccount { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("لیست انتخابی اشخاص")]
        public bool Customer_SelectionList { get; set; } = true;

        /// <summary>
        /// The five aggregated report switches (Sell, Buy, BSell, BBuy, Sood) are separate
        /// properties, so each report type is granted or withheld on its own.
        /// </summary>
        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("گزارشات تجمیعی فروش اشخاص")]
        public bool Customer_Sell_Report { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("گزارشات تجمیعی خرید اشخاص")]
        public bool Customer_Buy_Report { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("گزارشات تجمیعی برگشت از فروش اشخاص")]
        public bool Customer_BSell_Report { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("گزارشات تجمیعی برگشت از خرید اشخاص")]
        public bool Customer_BBuy_Report { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("گزارشات تجمیعی سود فروش اشخاص")]
        public bool Customer_Sood_Report { get; set; } = true;

        /// <summary>
        /// Its label covers both sending and receiving data through Excel files, so this one switch
        /// governs import and export alike.
        /// </summary>
        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("ارسال و دریافت داده ها از طریق فایل اکسل")]
        public bool Customer_Excel { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("گزارش آخرین فروش مشتریان")]
        public bool Customer_Last_Report { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("گزارش سن بدهی (پته بدهکاران)")]
        public bool Customer_Bedehi_Generation { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("لیست مسیر اشخاص")]
        public bool Customer_Road { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("لیست کارت های اشخاص")]
        public bool Customer_Card { get; set; } = true;

        #endregion
    }
}
