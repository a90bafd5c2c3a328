/*
 * Contract for per-device managers: setting and reading a user by short id, plus disposal.
 */
using PacketParser.BusinessLayer;
using System;
using System.Threading.Tasks;

namespace TimeAttendanceDAL.Connection.Interface
{
  public interface IDeviceManager:IDisposable
  {
    Task<ReturnedSaveFuncInfo> SetUserAsync(short id,string name);
    Task<string> GetUserAsync(short id);
  }
}
