/*
 * Holds the online-store switches: the about and contact pages, special product groups, news,
 * articles, public notices, images and sliders, links, contact messages, agency and job requests,
 * complaints, resending all data to the host, reconnecting and the order taker. Each of the
 * fifteen is a bool auto-property initialized to true, with DefaultValue(true) stating that same
 * value and PersianName giving its label.
 */
using System.ComponentModel;

namespace PacketParser.Access
{
    public class ForoshgahInternetiAccess
    {

        #region ForoshgahInterneti

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("صفحه درباره ما")]
        public bool ForoshgahInterneti_DarbareMa { get; set; } = true;

        /// <summary>
        /// This switch is for the contact page itself; TamasBaMA2 is a separate switch whose label
        /// is about managing contact messages, so the two can be set differently.
        /// </summary>
        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("صفحه تماس با ما")]
        public bool ForoshgahInterneti_TamasBaMA { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("مدیریت گروه های کالایی ویژه")]
        public bool ForoshgahInterneti_KalahayeVizhe { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("مدیریت اخبار")]
        public bool ForoshgahInterneti_Akhbar { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("مدیریت مقالات")]
        public bool ForoshgahInterneti_Maghalat { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("اطلاعیه عمومی")]
        public bool ForoshgahInterneti_Etelayie { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("مدیریت تصاویر،لوگو،بنر و الیست اسلایدرها")]
        public bool ForoshgahInterneti_Tasavir { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("مدیریت پیوندها")]
        public bool ForoshgahInterneti_PeyvandHa { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("مدیریت تماس با ما")]
        public bool ForoshgahInterneti_TamasBaMA2 { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("مدیریت درخواست های نمایندگی")]
        public bool ForoshgahInterneti_Namayandegi { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("مدیریت درخواست های استخدامی")]
        public bool ForoshgahInterneti_Estekhdami { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("مدیریت شکایات")]
        public bool ForoshgahInterneti_Shekayat { get; set; } = true;

        /// <summary>
        /// Its label covers resending all data to the host; it starts true like the rest, so a new
        /// object allows it until it is cleared.
        /// </summary>
        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("ارسال مجدد تمامی داده ها به هاست")]
        public bool ForoshgahInterneti_ErsalMojadad { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("تجدید ارتباط")]
        public bool ForoshgahInterneti_TajdidErtebat { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("سفارشگیر")]
        public bool ForoshgahInterneti_Sefareshgir { get; set; } = true;

        #endregion
    }
}
