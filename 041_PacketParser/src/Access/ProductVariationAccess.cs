/*
 * Permission switches for product variations and attributes: viewing the list, add, edit and
 * delete, each starting true.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace PacketParser.Access
{
    public class ProductVariationAccess
    {
        /// <summary>
        /// Only this flag lacks a DefaultValue attribute; its initializer still makes it true.
        /// </summary>
        [PersianName("مشاهده لیست تنوع ها و ویژگی های کالا")]
        public bool ProductVariation_ShowForm { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("تعریف تنوع و ویژگی کالا")]
        public bool ProductVariation_Insert { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("ویرایش تنوع و ویژگی کالا")]
        public bool ProductVariation_Update { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("حذف تنوع و ویژگی کالا")]
        public bool ProductVariation_Delete { get; set; } = true;
    }
}
