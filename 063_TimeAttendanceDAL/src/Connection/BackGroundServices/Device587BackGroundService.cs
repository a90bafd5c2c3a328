/*
 * Registers a Device587Manager with the shared ConnectionManager for each stored NP587 device in
 * the given context. The constructor starts InitializeAsync on the thread pool without awaiting
 * it. Registration therefore finishes some time after construction returns, and any failure is
 * only logged.
 */
using PacketParser.Attendance.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using TimeAttendanceDAL.Connection.Class;
using TimeAttendanceDAL.Dal.Device;

namespace TimeAttendanceDAL.Connection.BackGroundServices
{
  public class Device587BackGroundService : BaseBackGroundService
  {
    public Device587BackGroundService(string contextGuid, ConnectionManager connection) : base(contextGuid, connection)
    {
      Task.Run(InitializeAsync);
    }
    public override async Task InitializeAsync()
    {
      try
      {
        List<DeviceInfo> lDevice = await DeviceInfo.GetAllAsync(ContextGuid);
        // Only aFC587e_Z300 devices (the model NP587) are registered here. A null list is treated like an empty one.
        lDevice = lDevice?.Where(q => q.Model == PacketParser.Entities.Attendance.DeviceModelEnumType.NP587).ToList();
        if (lDevice != null && lDevice.Any())
        {
          foreach (var dv in lDevice)
          {
            Device587Manager d587 = new Device587Manager();
            // The key carries only the device Id, so later GetConnection lookups depend on how
            // MicroDeviceInfo defines equality.
            MicroDeviceInfo model = new MicroDeviceInfo() { Id = dv.Id };
            // Add disposes and replaces any manager already stored under an equal key.
            ConnectionManager.Add(new KeyValuePair<MicroDeviceInfo, Interface.IDeviceManager>(model, d587));
          }
        }
      }
      catch (Exception ex)
      {
        Log.Error(ex, "");
      }
    }
  }
}
