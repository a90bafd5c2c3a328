/*
 * Saves one file-info item, or lists the items for an entity guid and a part; the list call also
 * takes a justFromCache flag and returns the list wrapped with save info.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Connection.LowLevel
{
    public interface IFileInfoSignalRClient : IGenericSignalRClient
    {
        Task<ReturnedSaveFuncInfo> SaveAsync(
            WebFileInfo item, CancellationToken token, string tranName);

        Task<ReturnedSaveFuncInfoWithValue<List<WebFileInfo>>> GetAllAsync(
            Guid entityGuid, FileManagement_Parts part, bool justFromCache, CancellationToken token, string tranName);
    }
}
