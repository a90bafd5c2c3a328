/*
 * Declares the repository contract for pending device writes. It has methods to fetch the next
 * write for a device, store the device's SaveResponse and list entries by a context value.
 */
using EntityCache.Business.Attendance;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Attendance;
using PacketParser.Entities.CompositeKeys;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Attendance
{
    public interface IBioWriteDeviceRepository:INoGuidRepository<BioWriteDeviceBusiness>,IDisposable
    {
        /// <summary>
        /// Returns a single entry for the given deviceGuid rather than a collection.
        /// </summary>
        Task<BioWriteDeviceBusiness> FetchNextForSendAsync(Guid deviceGuid, CancellationToken token, string tranName = null);
        /// <summary>
        /// Returns a Task despite lacking the Async suffix, so callers must await it.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SetSaveResult(SaveResponse<BioWriteDeviceCompositeKey> item, CancellationToken token, string tranName = null);
        /// <summary>
        /// contextGuid is typed as a string, not a Guid.
        /// </summary>
        Task<IEnumerable<BioWriteDeviceModel>> GetAllAync(string contextGuid, CancellationToken token, string tranName = null);
    }
}
