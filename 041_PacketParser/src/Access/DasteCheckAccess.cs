/*
 * Holds five cheque-book permission switches (view, define, delete, edit and print). Each is a
 * bool auto-property initialized to true with a matching DefaultValue attribute and a Persian
 * label, so a new instance permits all five.
 */
using System.ComponentModel;

namespace PacketParser.Access
{
    public class DasteCheckAccess
    {

        #region DasteCheck
        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("مشاهده دسته چک")]
        public bool DasteCheck_See { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("تعریف دسته چک")]
        public bool DasteCheck_Insert { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("حذف دسته چک")]
        public bool DasteCheck_Delete { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("ویرایش دسته چک")]
        public bool DasteCheck_Update { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("چاپ دسته چک")]
        public bool DasteCheck_Print { get; set; } = true;
        #endregion
    }
}
