using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Where the searched text must stand in a field: anywhere (each word on its own), at the
    /// start, at the end, or the whole field.
    /// </summary>
    public enum SearchLocation : short
    {
        [PersianName("هر جای عبارت")]
        All = 0,

        [PersianName("ابتدای عبارت")]
        Left = 1,

        [PersianName("انتهای عبارت")]
        Right = 2,

        [PersianName("عین عبارت")]
        Equal = 3,

        /// <summary>
        /// Other names used by callers for the same positions.
        /// </summary>
        [PersianName("هر جای عبارت")]
        Anywhere = All,

        [PersianName("ابتدای عبارت")]
        Begin = Left,

        [PersianName("ابتدای عبارت")]
        StartWith = Left,

        [PersianName("ابتدای عبارت")]
        StartsWith = Left,

        [PersianName("ابتدای عبارت")]
        FirstWord = Left,

        [PersianName("انتهای عبارت")]
        End = Right,

        [PersianName("انتهای عبارت")]
        EndWith = Right,

        [PersianName("انتهای عبارت")]
        EndsWith = Right,

        [PersianName("انتهای عبارت")]
        LastWord = Right,

        [PersianName("عین عبارت")]
        Exact = Equal,

        [PersianName("عین عبارت")]
        ExactPhrase = Equal,

        [PersianName("عین عبارت")]
        ExactWord = Equal,
        // Members EntityCache callers name.
        InterAndRemote = 4,

    }
}
