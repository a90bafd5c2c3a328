/*
 * Permissions for SarNakh records, per the Persian labels: seeing the list, inserting, deleting,
 * updating, converting to a customer and changing status. Each is true through initializer and
 * DefaultValue. The class also holds default status values and a list of per-status accesses. Both
 * are created eagerly, so neither is null on a new instance.
 */
using PacketParser.Access.SanadStatusAccess.DefautAccess.Other;
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Access
{
    public class SarNakhAccess
    {
		[System.ComponentModel.DefaultValue(true)]
        [PersianName("مشاهده لیست سرنخ ها")]
        public bool SarNakh_See { get; set; } = true;
		[System.ComponentModel.DefaultValue(true)]
		[PersianName("افزودن سرنخ جدید")]
		public bool SarNakh_Insert { get; set; } = true;
		[System.ComponentModel.DefaultValue(true)]
		[PersianName("حذف سرنخ موجود")]
		public bool SarNakh_Delete { get; set; } = true;
		[System.ComponentModel.DefaultValue(true)]
		[PersianName("ویرایش سرنخ موجود")]
		public bool SarNakh_Update { get; set; } = true;
		[System.ComponentModel.DefaultValue(true)]
		[PersianName("تبدیل سرنخ به مشتری")]
		public bool SarNakh_ChangeToCustomer { get; set; } = true;
		[System.ComponentModel.DefaultValue(true)]
		[PersianName("تغییر وضعیت سرنخ فروش")]
		public bool SarNakh_ChangeStatusSanad { get; set; } = true;
		/// <summary>
		/// Created eagerly, so reading SanadStatusDefaultAccess.Add on a fresh instance needs no
		/// null check and yields zero.
		/// </summary>
		public SarNakhDefaultSanadStatusAccess SanadStatusDefaultAccess { get; set; } = new SarNakhDefaultSanadStatusAccess();
		/// <summary>
		/// Which lead statuses the user may set, as the other documents' accesses hold them.
		/// </summary>
		public System.Collections.Generic.List<PacketParser.Access.SanadStatusAccess.SarNakhSanadStatusAccess> SanadStatusAccess { get; set; } = new System.Collections.Generic.List<PacketParser.Access.SanadStatusAccess.SarNakhSanadStatusAccess>();
	}

}
