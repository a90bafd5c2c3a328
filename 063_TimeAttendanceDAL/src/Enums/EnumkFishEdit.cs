/*
 * Short-backed status codes for the outcome of an edit, with Error as zero.
 */
namespace TimeAttendanceDAL.Enums
{
    public class EnumkFishEdit
    {
        public enum  EnumFishEditSt:
            short
        {
            Error=0,
            Ok=1,
            IsLockBefore=2,
            NotAccess=3
            
        }
    }
}
