/*
 * Declares a disposable repository contract that exposes a web context and its guid string. It
 * also saves a dictionary from Guid keys to integer sets asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository.Indexes {
    public interface IIxRepository : IDisposable {
        PacketParser.Entities.WebContextHolder Context { get; }
        string ContextGuid { get; }
        Task<ReturnedSaveFuncInfo> SaveListAsync(Dictionary<Guid, HashSet<int>> lst, string tranName,
            CancellationToken token);
    }
}
