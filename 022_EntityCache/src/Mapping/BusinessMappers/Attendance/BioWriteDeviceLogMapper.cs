/*
 * Produces a copy of a device write-log entry, either in a fresh business object or in one the
 * caller passes, and sets the copy's context to the context argument. Single items are copied
 * synchronously and returned as a completed task. Lists go through MapperUtilities.MapListAsync,
 * which receives this mapper as its per-item mapping object.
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
    public class BioWriteDeviceLogMapper : IItemAsyncMapper<BioWriteDeviceLogBusiness, BioWriteDeviceLogBusiness>
    {
        #region Constructor
        public BioWriteDeviceLogMapper()
        {
        }

        /// <summary>
        /// Reusable shared mapper; the class keeps no instance data between calls.
        /// </summary>
        public static BioWriteDeviceLogMapper Instance { get; private set; } = new BioWriteDeviceLogMapper();
        #endregion

        #region Business Mapping

        public Task<BioWriteDeviceLogBusiness> MapAsync(string contextGuid, BioWriteDeviceLogBusiness source, BioWriteDeviceLogBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // With no source there is nothing to copy, so null comes back whatever destination
                // was passed, and that object is not modified.
                if (source is null)
                {
                    destination = null;

                    return Task.FromResult(destination);
                }

                if (destination is null)
                    destination = new BioWriteDeviceLogBusiness(contextGuid);

                // A passed-in destination keeps its own context unless it is overwritten here, so
                // the context from the argument always wins.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;

                destination.DeviceGuid = source.DeviceGuid;

                destination.HardwareCode = source.HardwareCode;
                destination.HardwareName = source.HardwareName;
                destination.Description = source.Description;
                destination.DateM = source.DateM;
                destination.Result = source.Result;
                destination.BioGuid = source.BioGuid;
                destination.UserGuid = source.UserGuid;
                destination.Modified = source.Modified;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Logged, then rethrown with throw; so the original stack trace survives; the
                // caller sees the exception at the call itself, not when awaiting.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        #endregion

        #region List Mapping

        /// <summary>
        /// The tranName argument is forwarded; the cancellation token is not passed on.
        /// </summary>
        public Task<List<BioWriteDeviceLogBusiness>> MapListAsync(string contextGuid, IEnumerable<BioWriteDeviceLogBusiness> source, List<BioWriteDeviceLogBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<BioWriteDeviceLogBusiness, BioWriteDeviceLogBusiness>(source, contextGuid, this, destination, tranName);
        }

        #endregion


    }
}
