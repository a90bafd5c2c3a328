/*
 * Holds the four tax-table permissions (open, create, delete, edit), each labelled by PersianName
 * and set true by its initializer, which DefaultValue(true) must keep matching.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Attendance.Access
{
    /// <summary>
    /// Tax table permissions; all four are cleared for tiers up to Level4.
    /// </summary>
    public class TaxTable
    {
        /// <summary>
        /// The property names spell "Taxtable", unlike the class name TaxTable; lookups by name
        /// must use that spelling.
        /// </summary>
        [PersianName("جدول مالیاتی")]
        [System.ComponentModel.DefaultValue(true)]
        public bool TaxtableMain { get; set; } = true;
        [PersianName("ایجاد جدول مالیاتی")]
        [System.ComponentModel.DefaultValue(true)]
        public bool TaxtableInsert { get; set; } = true;
        [PersianName("حذف جدول مالیاتی")]
        [System.ComponentModel.DefaultValue(true)]
        public bool TaxtableDelete { get; set; } = true;
        [PersianName("ویرایش جدول مالیاتی")]
        [System.ComponentModel.DefaultValue(true)]
        public bool TaxtableUpdate { get; set; } = true;
    }
}
