/*
 * Stores WebPrdGroup rows: a batch save, loads by short Id or by group Guid, a listing since a
 * Modified date, and a search driven by filter and orderBy dictionaries of strings. Every method
 * except SearchAsync takes a tryCount that defaults to 10.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Server.Core
{
    public interface IDalProductGroup
    {
        Task<List<SaveResponse>> SaveAsync(short DepId, long hashid, ENSource source, List<WebPrdGroup> lst, CancellationToken cancellationToken, short tryCount = 10);

        /// <summary>
        /// Id is a short here, unlike the int ids that IDalNews and IDalOrder use.
        /// </summary>
        Task<WebPrdGroup> LoadDataAsync(short DepId, short Id, CancellationToken cancellationToken, short tryCount = 10);

        Task<WebPrdGroup> LoadDataAsync(short DepId, Guid groupGuid, CancellationToken cancellationToken, short tryCount = 10);

        Task<List<WebPrdGroup>> GetAllAsync(short DepId, DateTime Modified, CancellationToken cancellationToken, short tryCount = 10);

        Task<List<WebPrdGroup>> SearchAsync(short depId, CancellationToken token, Dictionary<string, string> filters, Dictionary<string, string> orderBy);
    }
}
