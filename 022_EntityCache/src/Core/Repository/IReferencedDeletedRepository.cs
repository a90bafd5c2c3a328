using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository
{
    /// <summary>
    /// Rows deleted while other rows still referenced them and not yet sent to the server, kept as
    /// one hash (set of Guids) per entity type name, so ResendNotSents can send them again.
    /// </summary>
    public interface IReferencedDeletedRepository
    {
        Task HashSetAsync(string typeName, Guid guid, CancellationToken token = default);
        Task<bool> HashDeleteAsync(string typeName, Guid guid, CancellationToken token = default);
        Task<List<Guid>> HashGetAllKeysAsync(string typeName, CancellationToken token = default);
    }
}
