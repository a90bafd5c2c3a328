/*
 * Seven permission flags for instalments and loans: insert, grouping and report for customer
 * instalments (M), the same three for personal instalments (SH), and a loan report.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace PacketParser.Access
{
    /// <summary>
    /// What a user may do with instalments and loans; every permission is on until turned off.
    /// </summary>
    public class AghsatAccess
    {
        /// <summary>
        /// The true in DefaultValue and the true initializer have to stay equal. Only the
        /// initializer sets the starting value; the attribute just tells serializers and tools
        /// which value counts as the default.
        /// </summary>
        [DefaultValue(true)]
        [PersianName("ثبت اقساط مشتری")]
        public bool Aghsat_M_Insert { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گروه بندی اقساط مشتری")]
        public bool Aghsat_M_Group { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش اقساط مشتری")]
        public bool Aghsat_M_Report { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("ثبت اقساط شخصی")]
        public bool Aghsat_SH_Insert { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گروه بندی اقساط شخصی")]
        public bool Aghsat_SH_Group { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش اقساط شخصی")]
        public bool Aghsat_SH_Report { get; set; } = true;

        [DefaultValue(true)]
        [PersianName("گزارش وام")]
        public bool Vam_Report { get; set; } = true;
    }
}
