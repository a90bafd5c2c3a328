/*
 * Produces a DeviceInfoBusiness copy of another DeviceInfoBusiness, bound to the caller's context
 * and stamped with a newly generated Guid, while each listed device setting is carried across
 * unchanged. Single items go through MapAsync, and MapListAsync hands a sequence to
 * MapperUtilities with this mapper as the per-item step. Exceptions are logged through Serilog and
 * rethrown, so callers see the failure as well.
 */
using EntityCache.Business.Attendance;
using PacketParser.Entities.Attendance;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.Attandance
{
    public class DeviceInfoMapper : IItemAsyncMapper<DeviceInfoBusiness, DeviceInfoBusiness>
    {

        public Task<DeviceInfoBusiness> MapAsync(string contextGuid, DeviceInfoBusiness source, DeviceInfoBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    // A null source yields a null result and leaves any passed destination
                    // untouched.
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new DeviceInfoBusiness(contextGuid);

                #region DeviceInfo

                // Identity is regenerated on every call rather than copied, so two mappings of one
                // source never share a Guid; Id is still taken from source further down.
                destination.Guid = Guid.NewGuid();
                destination.Modified = source.Modified;
                // The context comes from the argument rather than from source, which ties the copy
                // to the calling context.
                destination.ContextGuid = contextGuid;

                destination.SerialNumberStr = source.SerialNumberStr;
                destination.Ip = source.Ip;
                destination.Status = source.Status;
                destination.Desc = source.Desc;
                destination.DeviceNo = source.DeviceNo;
                destination.DeviceType = source.DeviceType;
                destination.DeviceName = source.DeviceName;
                destination.DefultGetWay = source.DefultGetWay;
                destination.AutoRecieve = source.AutoRecieve;
                destination.AutoSetDateTime = source.AutoSetDateTime;
                destination.ChangeStatus = source.ChangeStatus;
                destination.CommunicationPass = source.CommunicationPass;
                destination.FwVersion = source.FwVersion;
                destination.HostIp = source.HostIp;
                destination.GetNewTaradodOnly = source.GetNewTaradodOnly;
                destination.Id = source.Id;
                destination.MacAddress = source.MacAddress;
                destination.MinCheck = source.MinCheck;
                destination.Model = source.Model;
                destination.PortRealtime = source.PortRealtime;
                destination.TcpPort = source.TcpPort;

                #endregion

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }


        public Task<List<DeviceInfoBusiness>> MapListAsync(string contextGuid, IEnumerable<DeviceInfoBusiness> source, List<DeviceInfoBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }


        /// <summary>
        /// The mapper keeps no fields, so one shared object can serve every caller.
        /// </summary>
        public static DeviceInfoMapper Instance { get; private set; } = new DeviceInfoMapper();
    }
}
