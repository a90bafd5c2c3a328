/*
 * Product price level permissions, per the Persian labels: viewing the list, defining, editing,
 * deleting and reordering levels. Every flag is true on a new instance.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace PacketParser.Access
{
    public class ProductPriceLevelAccess
    {
        [PersianName("مشاهده لیست سطوح قیمت کالا")]
        public bool ShowForm { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("تعریف سطح قیمت جدید")]
        public bool Insert { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("ویرایش سطح قیمت")]
        public bool Update { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("حذف سطح قیمت")]
        public bool Delete { get; set; } = true;
        /// <summary>
        /// Governs changing a level's row position, going by its Persian label.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("تغییر ردیف سطح قیمت")]
        public bool ReOrdinal { get; set; } = true;
    }
}
