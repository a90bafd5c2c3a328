/*
 * Copies every key, window and sync field from one BioDeviceRelBusiness onto another, creating the
 * destination with BioDeviceRelBusiness.GenerateDefaultAsync when none is given. Lists are mapped
 * by handing this mapper to MapperUtilities.MapListAsync. The shared Instance has no fields of its
 * own.
 */
using System;
using System.Collections.Generic;
using EntityCache.Business.Attendance;
using PacketParser.Mapping;
using System.Threading.Tasks;
using System.Threading;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace EntityCache.Mapping.BusinessMappers.Attendance
{
    public class BioDeviceRelMapper : IItemAsyncMapper<BioDeviceRelBusiness, BioDeviceRelBusiness>
    {
        public static BioDeviceRelMapper Instance { get; private set; } = new BioDeviceRelMapper();
        /// <summary>
        /// A null source yields null, whatever destination was passed. ContextGuid comes from the
        /// argument rather than the source, and ChangeStatus is not copied, so a freshly generated
        /// destination stays New.
        /// </summary>
        public async Task<BioDeviceRelBusiness> MapAsync(string contextGuid, BioDeviceRelBusiness source, BioDeviceRelBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                if (destination == null)
                {
                    destination = await BioDeviceRelBusiness.GenerateDefaultAsync(contextGuid).ConfigureAwait(false);
                }

                destination.ContextGuid = contextGuid;
                destination.BioGuid = source.BioGuid;
                destination.DeviceGuid = source.DeviceGuid;
                destination.HardwareCode = source.HardwareCode;
                destination.Privilage = source.Privilage;
                // Copied even when null, so a source with no FromDateM replaces the default's
                // current time with null.
                destination.FromDateM = source.FromDateM;
                destination.ToDateM = source.ToDateM;

                destination.Status = source.Status;
                destination.Modified = source.Modified;

                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;

                return destination;
            }
            catch (Exception ex)
            {
                // Mapping errors are logged and rethrown, not folded into a result object.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public Task<List<BioDeviceRelBusiness>> MapListAsync(string contextGuid, IEnumerable<BioDeviceRelBusiness> source, List<BioDeviceRelBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Delegates each item to this mapper's MapAsync through MapperUtilities, passing the
            // optional destination list along.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

    }
}
