/*
 * Discount coupon permissions for issuing, deleting, editing, printing and reporting, per the
 * Persian labels. Every flag is true on a new instance, and its DefaultValue attribute states the
 * same value.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;
namespace PacketParser.Access
{
    public class CouponAccess
    {
        [DefaultValue(true)]
        [PersianName("صدور کوپن تخفیف")]
        public bool Insert { get; set; } = true;
		[DefaultValue(true)]
		[PersianName("حذف کوپن تخفیف")]
        public bool Delete { get; set; } = true;
		[DefaultValue(true)]
		[PersianName("ویرایش کوپن تخفیف")]
        public bool Update { get; set; } = true;
		[DefaultValue(true)]
		[PersianName("چاپ کوپن تخفیف")]
        public bool Print { get; set; } = true;
		[DefaultValue(true)]
        [PersianName("گزارش گیری کوپن تخفیف")]
        public bool Report { get; set; } = true;
    }

}
