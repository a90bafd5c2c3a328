/*
 * Permission switches for the document-status list and for adding, editing and deleting statuses,
 * all starting true.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace PacketParser.Access
{
    public class SanadStatusReportAccess
    {
        /// <summary>
        /// No DefaultValue attribute here, unlike the three flags below.
        /// </summary>
        [PersianName("مشاهده لیست وضعیت اسناد")]
        public bool SanadStatus_ShowForm { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("تعریف وضعیت جدید")]
        public bool SanadStatus_Insert { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("ویرایش وضعیت سند")]
        public bool SanadStatus_Update { get; set; } = true;
        [DefaultValue(true)]
        [PersianName("حذف وضعیت سند")]
        public bool SanadStatus_Delete { get; set; } = true;
    }
}
