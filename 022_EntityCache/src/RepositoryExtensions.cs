using EntityCache.Core;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache
{
    /// <summary>
    /// The repository calls that business classes make without a try count: they save or remove
    /// with the default of 10 tries used across the business layer.
    /// </summary>
    public static class RepositoryExtensions
    {
        private const short DefaultTryCount = 10;

        public static Task<ReturnedSaveFuncInfo> SaveAsync<T>(this INoGuidRepository<T> repository, T item, CancellationToken token, string tranName = null)
            where T : class, IHasContext
        {
            return repository.SaveAsync(item, DefaultTryCount, token, tranName);
        }

        public static Task<ReturnedSaveFuncInfo> SaveRangeAsync<T>(this INoGuidRepository<T> repository, IEnumerable<T> items, CancellationToken token, string tranName = null)
            where T : class, IHasContext
        {
            return repository.SaveRangeAsync(items, DefaultTryCount, token, tranName);
        }

        public static Task<ReturnedSaveFuncInfo> RemoveAsync<T>(this IRepository<T> repository, Guid guid, CancellationToken token, string tranName = null)
            where T : class, IHasJustGuid, IHasContext
        {
            return repository.RemoveAsync(guid, DefaultTryCount, token, tranName);
        }
    }
}
