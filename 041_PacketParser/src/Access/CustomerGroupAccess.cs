/*
 * Customer group permissions to define, edit and delete groups. Each flag is true on creation,
 * matching its DefaultValue attribute.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;
namespace PacketParser.Access
{
    public class CustomerGroupAccess
    {
        [DefaultValue(true)]
        [PersianName("تعریف گروه جدید")]
        public bool Insert { get; set; } = true;
		[DefaultValue(true)]
		[PersianName("ویرایش گروه")]
		public bool Update { get; set; } = true;
		[DefaultValue(true)]
		[PersianName("حذف گروه")]
		public bool Delete { get; set; } = true;
    }

}
