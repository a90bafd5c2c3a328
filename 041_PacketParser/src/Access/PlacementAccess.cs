/*
 * Add, delete, edit and report permissions with short Persian labels. Each is true on creation and
 * by its DefaultValue attribute.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace PacketParser.Access
{
    public class PlacementAccess
    {
        [DefaultValue(true)]
        [PersianName("افزودن")]
        public bool Insert { get; set; } = true;
		[DefaultValue(true)]
		[PersianName("حذف")]
		public bool Delete { get; set; } = true;
		[DefaultValue(true)]
		[PersianName("ویرایش")]
		public bool Update { get; set; } = true;
		[DefaultValue(true)]
		[PersianName("گزارش گیری")]
		public bool Report { get; set; } = true;
    }

}
