using PacketParser.Entities.Attendance;

namespace TimeAttendanceDAL.Dal.DALNENORShift
{
    /// <summary>
    /// The three kinds of a shift code that its save, its readers and the attendance calculation use and no
    /// piece declares: the shift's kind, how its time counts and how its punches are split.
    /// </summary>
    public partial class ShiftCodeing
    {
        public TypeShiftEnumType TypeShift { get; set; }
        public TypeTaradodInShiftEnum TypeTaradodInShift { get; set; }
        public ShiftSeparationEnumType ShiftSeparation { get; set; }
    }
}
