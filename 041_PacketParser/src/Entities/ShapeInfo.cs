using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Which measures of a shape are shown and charged: perimeter, area, or both.
    /// </summary>
    public enum ShapeInfo : short
    {
        [PersianName("محیط")]
        Mohit = 0,

        [PersianName("مساحت")]
        Area = 1,

        [PersianName("محیط و مساحت")]
        MohitAndArea = 2,

        /// <summary>
        /// Other names used by callers for the same choices.
        /// </summary>
        [PersianName("محیط")]
        OnOnlyMohit = Mohit,

        [PersianName("محیط")]
        Perimeter = Mohit,

        [PersianName("مساحت")]
        OnOnlyMasale = Area,

        [PersianName("محیط و مساحت")]
        All = MohitAndArea,

        [PersianName("محیط و مساحت")]
        Both = MohitAndArea,
    }
}
