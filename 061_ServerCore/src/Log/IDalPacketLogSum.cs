/*
 * Contract for packet-log summaries and data-transfer entries: selecting by int hash with a
 * maximum count, listing all, reading for one tafsil Guid, and searching by sources and date
 * range.
 */
using PacketParser.Entities.CRM;
using PacketParser.LogPacket;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using System.Threading;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace Server.Core.Log
{
    public interface IDalPacketLogSum
    {
        Task<List<WebLogPacketSum>> SelectAllAsync(int hashId, int maxCount);
        Task<IEnumerable<WebLastDataTransferCrm>> GetAllAsync(CancellationToken token, int maxCount = 0);
        Task<ReturnedSaveFuncInfoWithValue<List<WebLastDataTransferCrm>>> GetDataAsync(Guid tafsilGuid, int counts, DateTime PassedDate, CancellationToken cancellationToken);
        /// <summary>
        /// dtEnd and OnLineState are nullable, so a search may pass no end date or no online state.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<List<WebLastDataTransferCrm>>> Search(List<ENSource> source, DateTime dtBegin, DateTime? dtEnd, bool? OnLineState, CancellationToken token);
    }
}
