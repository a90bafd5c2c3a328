/*
 * Permissions for giveaway items, to define, delete, edit and report on them per the Persian
 * labels. Each flag is true on a new instance and by DefaultValue.
 */
using System.ComponentModel;
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Access
{
    public class GiftAccess
    {
        [DefaultValue(true)]
        [PersianName("تعریف اشانتیون")]
        public bool Insert { get; set; } = true;
		[DefaultValue(true)]
		[PersianName("حذف اشانتیون")]
		public bool Delete { get; set; } = true;
		[DefaultValue(true)]
		[PersianName("ویرایش اشانتیون")]
		public bool Update { get; set; } = true;
		[DefaultValue(true)]
		[PersianName("گزارش گیری اشانتیون ها")]
		public bool Report { get; set; } = true;
    }

}
