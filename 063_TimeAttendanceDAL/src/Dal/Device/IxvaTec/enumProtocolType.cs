/*
 * Int-backed transport protocol choices, where PROTOCOL_TCPIP is 0 and PROTOCOL_UDP is 1.
 */
namespace TimeAttendanceDAL.Dal.Device.IxvaTec
{
    public enum enumProtocolType : int
    {
        PROTOCOL_TCPIP = 0,
        PROTOCOL_UDP = 1,
    }
}
