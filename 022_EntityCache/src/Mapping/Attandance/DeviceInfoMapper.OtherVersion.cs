/*
 * Copies the fields of one DeviceInfoBusiness into another, giving the copy a fresh Guid while
 * carrying over device settings such as addresses, ports, serial number and model. MapAsync does
 * the per-item work, and MapListAsync passes a whole sequence to MapperUtilities with this
 * instance as the item mapper. Instance exposes one shared mapper, since the class holds no
 * fields. A null source maps to a null result, and errors are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Attendance;
using PacketParser.Mapping;
using Serilog;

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
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A caller-supplied destination is overwritten in place; a new one is created for
                // contextGuid only when none is given.
                destination = destination ?? new DeviceInfoBusiness(contextGuid);
                // The copy never keeps the source's Guid. Each call draws a new one, so mapping
                // the same device twice yields two distinct identities, while Id is still copied
                // from source below.
                destination.Guid = Guid.NewGuid();
                destination.Modified = source.Modified;
                // ContextGuid comes from the argument, not from source, so the copy belongs to the
                // caller's context.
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
                destination.TcpPort = source.TcpPort;
                destination.PortRealtime = source.PortRealtime;
                 
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<DeviceInfoBusiness>> MapListAsync(string contextGuid, IEnumerable<DeviceInfoBusiness> source, List<DeviceInfoBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        static public DeviceInfoMapper Instance { get; private set; } = new DeviceInfoMapper();
    }
}
