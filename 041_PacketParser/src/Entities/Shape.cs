using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Shape of a measured item; it decides which of X, Y and Z are read for perimeter and area.
    /// The first two values follow the order of the shape picker (rectangle, circle).
    /// </summary>
    public enum Shape : short
    {
        [PersianName("مستطیل")]
        Rectangle = 0,

        [PersianName("دایره")]
        Circle = 1,

        [PersianName("مثلث")]
        Triangle = 2,

        [PersianName("مکعب")]
        Cube = 3,

        [PersianName("کره")]
        Sphere = 4,

        [PersianName("لوله")]
        Pipe = 5,

        /// <summary>
        /// Other names used by callers for the same shapes.
        /// </summary>
        [PersianName("مستطیل")]
        Rectangular = Rectangle,

        [PersianName("مکعب")]
        RectangularSolid = Cube,
    }
}
