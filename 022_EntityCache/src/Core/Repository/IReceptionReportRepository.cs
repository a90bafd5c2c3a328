using EntityCache.Business;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository
{
    /// <summary>
    /// The receipt reports kept for sending to the server.
    /// </summary>
    public interface IReceptionReportRepository
    {
        /// <summary>
        /// The reports of this context still kept locally (not archived on the server).
        /// </summary>
        Task<List<ReceptionReportBusiness>> GetTempDataAsync(string contextGuid, CancellationToken token);

        /// <summary>
        /// Records the server state of one report after a save or a send.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SetServerStatusAfterSaveAsync(Guid guid, ServerStatusForClient status, CancellationToken token);

        /// <summary>
        /// Stores the report, inserting or updating it (by SanadNo with overrideBySanadNo), and sends
        /// it unless doNotSendToServer.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SaveOrUpdateAndSendAsync(ReceptionReportBusiness item, string customerUserName,
            CancellationToken token, bool doNotSendToServer, bool overrideBySanadNo, string tranName);
    }
}
