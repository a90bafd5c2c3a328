/*
 * Keeps one process-wide dictionary from device keys to their managers. Because the field is
 * static, every ConnectionManager instance shares it. HanldleConnectionsAsync creates the
 * background service that fills the dictionary through Add, and GetConnection reads from it.
 */
using PacketParser.Attendance.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Connection.BackGroundServices;
using TimeAttendanceDAL.Connection.Interface;

namespace TimeAttendanceDAL.Connection.Class
{
  public class ConnectionManager
  {
    public string ContextGuid { get; private set; }
    private static Dictionary<MicroDeviceInfo, IDeviceManager> connections;
    public ConnectionManager(string contextGuid) => ContextGuid = contextGuid;
    public Task HanldleConnectionsAsync(CancellationToken token=default)
    {
      try
      {
        Device587BackGroundService device587BackGroundService = new Device587BackGroundService(ContextGuid, this);
        // Returns at once, while device registration carries on in the background service's own
        // task.
        return Task.CompletedTask;
      }
      catch (Exception ex)
      {
        Log.Error(ex, "");
        throw;
      }
    }
    static  ConnectionManager()
    {
      connections = new Dictionary<MicroDeviceInfo, IDeviceManager>();
    }
    public static IDeviceManager GetConnection(MicroDeviceInfo key)
    {
      try
      {
        // A key that is not present yields null instead of an exception.
        connections.TryGetValue(key, out var dv);
        return dv;
      }
      catch (Exception ex)
      {
        Log.Error(ex, "");
        throw;
      }
    
    }
    public  void Add(KeyValuePair<MicroDeviceInfo, IDeviceManager> item)
    {
      // An existing entry under an equal key is disposed and removed first, so Dictionary.Add does
      // not throw on a duplicate key.
      if (connections.TryGetValue(item.Key,out IDeviceManager iDeviceManager))
      {
        iDeviceManager?.Dispose();
        connections.Remove(item.Key);
      }
      connections.Add(item.Key, item.Value);
    }
  }
}
