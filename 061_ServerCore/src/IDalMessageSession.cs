/*
 * Stores WebMessageSession rows keyed by depID and a long sender, plus WebMessageLog entries for
 * the same pair. Sessions are saved whole, listed per department or across all, and read singly. A
 * session's last status can be set to an ENTelegramSessionStatus, and sessions are deleted by
 * sender and depID.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Message;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core
{
    public interface IDalMessageSession
    {
        Task<ReturnedSaveFuncInfo> SaveAsync(WebMessageSession messageSession);

        Task<List<WebMessageSession>> GetAllAsync(short depID, CancellationToken token);

        Task<List<WebMessageSession>> GetAllAsync(CancellationToken token);

        Task<WebMessageSession> GetAsync(short depID, long sender, CancellationToken token);

        /// <summary>
        /// Returns a bool rather than ReturnedSaveFuncInfo, so callers get only success or failure.
        /// </summary>
        Task<bool> Update_LastStatus_Async(short depId, ENTelegramSessionStatus en, long sender, CancellationToken token);
        Task<bool> DeleteSession(long sender, short depID);
        Task<ReturnedSaveFuncInfo> SaveLogAsync(WebMessageLog log);

		Task<List<WebMessageLog>> GetLogsAsync(short depID, long senderNumber, CancellationToken token);
	}
}
