/*
 * Contract for a SignalR client over WebTafsilNumbers. It looks numbers up by a long number with
 * an optional status, lists all numbers under one tafsil Guid, returns a list of title strings,
 * and removes by tafsil Guid with a tryCount.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;

namespace PacketParser.Connection.LowLevel.Accounting.Entities.Hesab
{
    public interface ITafsilNumberSignalRClient : IGenericSignalRClient
    {
        /// <summary>
        /// Returns an IEnumerable rather than the List used by the other list calls, so callers
        /// should not assume indexing or Count.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<System.Collections.Generic.IEnumerable<WebTafsilNumbers>>> GetInfoAsync(long number, bool? status, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfoWithValue<List<WebTafsilNumbers>>> GetAllAsync(Guid tafsilGuid, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfoWithValue<List<string>>> GetTitleListAsync(CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfo> RemoveAsync(Guid tafsilGuid, short tryCount, CancellationToken token, string tranName);
    }
}
