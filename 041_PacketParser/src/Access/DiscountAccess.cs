/*
 * Volume discount permissions for issuing, deleting, editing, printing and reporting, as the
 * Persian labels say. Each flag starts true, and its DefaultValue attribute repeats that value.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;
namespace PacketParser.Access
{
    public class DiscountAccess
    {
        [DefaultValue(true)]
        [PersianName("صدور تخفیف حجمی")]
        public bool Insert { get; set; } = true;
		[DefaultValue(true)]
		[PersianName("حذف تخفیف حجمی")]
        public bool Delete { get; set; } = true;
		[DefaultValue(true)]
		[PersianName("ویرایش تخفیف حجمی")]
        public bool Update { get; set; } = true;
		[DefaultValue(true)]
		[PersianName("چاپ تخفیف حجمی")]
        public bool Print { get; set; } = true;
		[DefaultValue(true)]
        [PersianName("گزارش گیری تخفیفات حجمی")]
        public bool Report { get; set; } = true;
    }

}
