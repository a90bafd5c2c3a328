/*
 * Copies a device-to-biometric relation record into a new or caller-supplied object of the same
 * business type and stamps it with the given context. MapAsync does all its work synchronously and
 * wraps the result in an already completed task. MapListAsync passes the sequence to
 * MapperUtilities.MapListAsync together with this mapper, the extension point through which items
 * of the sequence are mapped.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Attendance;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace EntityCache.Mapping.BusinessMappers.Attendance
{
    public class BioDeviceRelationMapper : IItemAsyncMapper<BioDeviceRelationBusiness,BioDeviceRelationBusiness>
    {
        #region Constructor
        public BioDeviceRelationMapper()
        {
        }

        /// <summary>
        /// Shared instance; the class declares no instance fields, so one object can serve every
        /// caller.
        /// </summary>
        public static BioDeviceRelationMapper Instance { get; private set; } = new BioDeviceRelationMapper();
        #endregion

        #region Business Mapping

        public Task<BioDeviceRelationBusiness> MapAsync(string contextGuid, BioDeviceRelationBusiness source, BioDeviceRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a null result even when a destination was supplied, and that
                // destination is left as it was.
                if (source is null)
                {
                    destination = null;

                    return Task.FromResult(destination);
                }

                if (destination is null)
                    destination = new BioDeviceRelationBusiness(contextGuid);

                // Assigned again after construction because a caller-supplied destination may have
                // been created under a different context.
                destination.ContextGuid = contextGuid;
                destination.BioGuid = source.BioGuid;

                destination.DeviceGuid = source.DeviceGuid;

                destination.HardwareCode = source.HardwareCode;
                destination.Privilage = source.Privilage;
                destination.FromDateM = source.FromDateM;
                destination.ToDateM = source.ToDateM;
                destination.Status = source.Status;
                destination.Modified = source.Modified;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Logs the exception and rethrows it with its original stack trace; because the
                // method is not async, the exception leaves MapAsync directly instead of arriving
                // through the returned task.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        #endregion

        #region List Mapping

        public Task<List<BioDeviceRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<BioDeviceRelationBusiness> source, List<BioDeviceRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<BioDeviceRelationBusiness, BioDeviceRelationBusiness>(source, contextGuid, this, destination, tranName);
        }

        #endregion


    }
}
