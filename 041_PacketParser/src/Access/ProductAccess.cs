/*
 * Holds one user's product permissions as twenty-eight boolean flags. Each is set to true by its
 * initializer and described by DefaultValue(true), so a new object allows everything. Unlike the
 * document classes, there are no own-only pairs and no per-state lists. The flags cover product
 * and product-group maintenance, stock and kardex views, codes and barcodes, serials, several
 * report groups, price lists and export.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace PacketParser.Access
{
    /// <summary>
    /// What a user may do with products; every permission is on until turned off.
    /// </summary>
    public class ProductAccess
    {
        /// <summary>
        /// Every initializer here must stay equal to its DefaultValue, or tools reading the
        /// attribute will see a different default than a new object holds.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("مشاهده کالا")]
        public bool Product_See { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("صدور کالا")]
        public bool Product_Insert { get; set; } = true;

        /// <summary>
        /// This name is spelled Upadte, as is ProductGroup_Upadte below, and lookups by property
        /// name must match that spelling.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("ویرایش کالا")]
        public bool Product_Upadte { get; set; } = true;

        /// <summary>
        /// The group permissions are spread out: this delete flag sits here, while
        /// ProductGroup_Insert and ProductGroup_Upadte come much later, so the property order does
        /// not keep them together.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("حذف گروه کالا")]
        public bool ProductGroup_Delete { get; set; } = true;

        /// <summary>
        /// The PersianName label here is the property name itself rather than Persian text, so that
        /// string is what a reader of the label receives.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("Product_SeeMojoodi")]
        public bool Product_SeeMojoodi { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("کاردکس کالا")]
        public bool Product_Cardex { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ثبت قیمت کالا")]
        public bool Product_SabtPrice { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("بازسازی کد کالا")]
        public bool Product_BazsaziCode { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("چاپ بارکد کالا")]
        public bool Product_PrintBarcode { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("دسترسی به کالاهای خاص")]
        public bool Product_DastrasiBeKalahayeKhas { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("سود و زیان کالا")]
        public bool Product_SodoZian { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("مشاهده نقطه سفارش")]
        public bool Product_SeePointOrder { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("لیست انتخابی کالا")]
        public bool Product_SelectionList { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("لیست سریال کالا")]
        public bool Product_SerialList { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("سریال کالای ابتدای دوره")]
        public bool Product_SerialA2re { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش کالا و مشتری")]
        public bool Product_ProductCustomer { get; set; } = true;

        /// <summary>
        /// The RPT_ flags split product reports into invoice, summary, other and production groups,
        /// and each group is switched separately.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("گزارش فاکتورهای کالا")]
        public bool Product_RPT_Factors { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارشات جمعی کالا")]
        public bool Product_RPT_SumReports { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("سایر گزارشات کالا")]
        public bool Product_RPT_OtherReports { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش تولید کالا")]
        public bool Product_RPT_Tolid { get; set; } = true;

        /// <summary>
        /// SeeLastPrice is the only flag in this class whose name does not start with Product.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("مشاهده آخرین قیمت")]
        public bool SeeLastPrice { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("حذف کالا")]
        public bool Product_Delete { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تعریف گروه کالا")]
        public bool ProductGroup_Insert { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ویرایش گروه کالا")]
        public bool ProductGroup_Upadte { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("تخفیف کالا")]
        public bool Product_Takhfif { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("خروجی اکسل کالاها")]
        public bool Product_Exel { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("چاپ لیست قیمت")]
        public bool Product_PrintPriceList { get; set; } = true;

        /// <summary>
        /// This is a separate flag from Product_PrintPriceList; nothing in this class ties the
        /// pictured and plain price lists together.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("چاپ لیست قیمت با تصویر")]
        public bool Product_PrintPriceListPic { get; set; } = true;
    }
}
