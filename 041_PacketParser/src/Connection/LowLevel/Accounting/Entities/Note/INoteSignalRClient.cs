/*
 * Contract for a SignalR client over WebNote items: a filtered list through NoteFilter, a single
 * read by Guid, a count per group, and a save that carries a short tryCount.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;

namespace PacketParser.Connection.LowLevel.Accounting.Entities.Note
{
    public interface INoteSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<List<WebNote>>> GetAllAsync(NoteFilter filter, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfoWithValue<WebNote>> GetAsync(Guid guid, CancellationToken token, string tranName);
        /// <summary>
        /// Takes only the group's Guid and returns the count as an int inside the wrapper.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<int>> CountNumbersInGroupAsync(Guid groupGuid, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfo> SaveAsync(WebNote item, short tryCount, CancellationToken token, string tranName);
    }
}
