using System.Threading.Tasks;
using TimeAttendanceDAL.Connection.Class;

namespace TimeAttendanceDAL.Connection.BackGroundServices
{
  /// <summary>
  /// A service the connection manager starts for one kind of device: it loads that kind's devices of the
  /// context and registers a manager for each in the connection manager.
  /// </summary>
  public abstract class BaseBackGroundService
  {
    protected BaseBackGroundService(string contextGuid, ConnectionManager connection)
    {
      ContextGuid = contextGuid;
      ConnectionManager = connection;
    }
    public string ContextGuid { get; }
    public ConnectionManager ConnectionManager { get; }
    public abstract Task InitializeAsync();
  }
}
