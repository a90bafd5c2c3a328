using PacketParser.BusinessLayer;

using TimeAttendanceDAL.Connection.Interface;

namespace TimeAttendanceDAL.Connection.Class
{
  public partial class Device587Manager : IDeviceManager
  {
  }
}
