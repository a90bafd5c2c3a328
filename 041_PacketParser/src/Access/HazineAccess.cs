/*
 * Holds six expense permission switches: view the list, add, delete, edit, see an expense
 * account's balance and see its turnover report. Each starts true through its initializer with a
 * matching DefaultValue attribute, so a new object grants all six.
 */
using System.ComponentModel;

namespace PacketParser.Access
{
    public class HazineAccess
    {

        #region Hazine
        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("مشاهده لیست هزینه ها")]
        public bool Hazine_See { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("افزودن هزینه جدید")]
        public bool Hazine_Insert { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("حذف هزینه های موجود")]
        public bool Hazine_Delete { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("ویرایش هزینه های موجود")]
        public bool Hazine_Update { get; set; } = true;

        /// <summary>
        /// Balance viewing is its own switch, apart from Hazine_See.
        /// </summary>
        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("مشاهده مانده حساب هزینه")]
        public bool Hazine_SeeAccount { get; set; } = true;

        [DefaultValue(true)]
        [PersianNameAttribute.PersianName("مشاهده گزارش گردش هزینه")]
        public bool Hazine_Report { get; set; } = true;
        #endregion
    }
}
