/*
 * Alignment positions whose PersianName labels equal their names. Each value is a distinct power
 * of two, one row per four-bit group: Top uses 1, 2, 4, Middle uses 16, 32, 64, and Bottom uses
 * 256, 512, 1024.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum ContentAlignment
    {
        [PersianName("None")]
        None = 0,
        [PersianName("TopLeft")]
        TopLeft = 1,
        [PersianName("TopCenter")]
        TopCenter = 2,
        [PersianName("TopRight")]
        TopRight = 4,
        [PersianName("MiddleLeft")]
        MiddleLeft = 16,
        [PersianName("MiddleCenter")]
        MiddleCenter = 32,
        [PersianName("MiddleRight")]
        MiddleRight = 64,
        [PersianName("BottomLeft")]
        BottomLeft = 256,
        [PersianName("BottomCenter")]
        BottomCenter = 512,
        [PersianName("BottomRight")]
        BottomRight = 1024,
    }
}
