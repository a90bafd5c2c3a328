using PacketParser.Entities.Attendance;

namespace TimeAttendanceDAL.Dal.Enroll
{
    public partial class ValidGharardad
    {
        /// <summary>The contract's shift kind: a work shift or a sport club's package.</summary>
        public PackageEnumType PackageType { get; set; }

        /// <summary>The kind of the contract's shift code.</summary>
        public TypeShiftEnumType TypeShift { get; set; }
    }
}
