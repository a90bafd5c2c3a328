/*
 * Chart kinds stored as short with PersianName labels. Numbering starts at 1, so
 * default(ChartType), which is 0, matches no named member.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum ChartType : short
    {
        [PersianName("نقطه ای")]
        FastPoint = 1,
        [PersianName("حبابی")]
        Bubble = 2,
        [PersianName("خطی")]
        Spline = 3,
        [PersianName("ستونی")]
        StackedBar = 4,
        [PersianName("میله ای")]
        Column = 5,
        [PersianName("دایره ای")]
        Pie = 6,
        [PersianName("هرمی")]
        Pyramid = 7
    }
}
