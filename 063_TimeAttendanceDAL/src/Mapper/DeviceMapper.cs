/*
 * Maps a device record from the data layer onto the web-facing device object, either filling a
 * destination the caller passes in or creating a new one. List mapping is handed to the shared
 * MapperUtilities helper, with this mapper as the per-item callback. The mapper holds no state, so
 * one static instance can be shared by all callers.
 */
using PacketParser.Entities.Attendance;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.Device;
using Serilog;

namespace TimeAttendanceDAL.Mapper
{
    public class DeviceMapper:IItemAsyncMapper<DeviceInfo, WebAttendanceDeviceInfo>
    {
        public static DeviceMapper Instance{ get; } = new DeviceMapper();
        public async Task<WebAttendanceDeviceInfo> MapAsync(string contextGuid, DeviceInfo source,
            WebAttendanceDeviceInfo destination = null, string tranName = "",
            CancellationToken token = default(CancellationToken))
        {
            try
            {
                // A null source gives null even when the caller passed a destination; that
                // destination is left untouched.
                if (source == null)
                {
                    destination = null;
                    return await Task.FromResult(destination);
                }
                if (destination == null) //note: we pass destination null at first time calling this item mapper but not call every loop!
                    destination = new WebAttendanceDeviceInfo();

                destination.Status =
                    source.Status;

                destination.Description = source.Desc;
                destination.Guid = source.Guid;
                destination.Name = source.DeviceName;
                destination.PortNumber = source.TcpPort;
                destination.SerialIdString = source.SerialNumberStr;
            }
            catch (Exception ex)
            {
                // The error is logged with an empty message and rethrown with throw;, so the
                // caller still sees the original exception and stack trace.
                Log.Error(ex, "");
                throw;
            }
            return await Task.FromResult(destination);
        }
        
        
        
        public Task<List<WebAttendanceDeviceInfo>> MapListAsync(string contextGuid, IEnumerable<DeviceInfo> source,
            List<WebAttendanceDeviceInfo> destination = null, string tranName = "", 
            CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
