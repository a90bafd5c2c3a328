/*
 * Int-backed machine privilege levels, where MP_NONE is 0 and MP_ALL is 1.
 */
namespace TimeAttendanceDAL.Dal.Device.IxvaTec
{
    public enum enumMachinePrivilege : int
    {
        MP_NONE = 0,
        MP_ALL = 1,
    }
}
