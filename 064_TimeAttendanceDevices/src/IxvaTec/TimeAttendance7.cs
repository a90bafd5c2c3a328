using TimeAttendanceDevices;

namespace TimeAttendanceDevices.IxvaTec
{
    /// <summary>
    /// 枚举
    /// </summary>
    #region 枚举
    public enum enumMachinePrivilege
    {
        /// <summary>
        /// MP_NONE is 0, the default for an unset field, so an uninitialized privilege means
        /// ordinary user.
        /// </summary>
        MP_NONE = 0, //所有用户均可操作普通用户权限
        MP_ALL = 1   //管理员用户权限即高级用户权限
    }
    public enum enumBaudrate
    {
        /// <summary>
        /// Codes start at 3, so the enum value is a device-side code, not the speed; cast it to int
        /// only where that code is expected, never to get bits per second.
        /// </summary>
        BPS_9600 = 3,//bps=9600
        BPS_19200 = 4,//bps=19200
        BPS_38400 = 5,//bps=38400
        BPS_57600 = 6,//bps=57600
        BPS_115200 = 7,//bps=115200
    }
    public enum enumDoorStatus
    {
        DOOR_CONROLRESET = 0,   // 门控制器复位状态
        DOOR_OPEND = 1,    // 门打开状态
        DOOR_CLOSED = 2,   // 门关闭状态
        DOOR_COMMNAD = 3
    }
    public enum enumProtocolType
    {
        PROTOCOL_TCPIP = 0,   // TCP/IP通讯
        PROTOCOL_UDP = 1      // UDP通讯
    }
    #endregion
}
