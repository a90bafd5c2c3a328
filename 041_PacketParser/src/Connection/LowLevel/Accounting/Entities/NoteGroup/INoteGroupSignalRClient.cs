/*
 * Contract for a SignalR client over note groups arranged under parents. It lists all groups or
 * only those under one parent Guid, reads one group, checks a name, counts a group's children, and
 * saves with a tryCount.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;

namespace PacketParser.Connection.LowLevel.Accounting.Entities.NoteGroup
{
    public interface INoteGroupSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfoWithValue<List<WebNoteGroup>>> GetAllAsync(CancellationToken token, string tranName);
        /// <summary>
        /// Overload of the parameterless GetAllAsync; the extra parentGuid is the only thing that
        /// tells the two apart.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<List<WebNoteGroup>>> GetAllAsync(Guid parentGuid, CancellationToken token, string tranName);
        /// <summary>
        /// Takes both a Guid and a name, and returns a WebNoteGroup rather than a bool, so callers
        /// inspect the returned item.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<WebNoteGroup>> CheckNameAsync(Guid guid, string name, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfoWithValue<WebNoteGroup>> GetAsync(Guid guid, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfoWithValue<int>> CountGroupChildsAsync(Guid groupGuid, CancellationToken token, string tranName);
        Task<ReturnedSaveFuncInfo> SaveAsync(WebNoteGroup item, short tryCount, CancellationToken token, string tranName);
    }
}
