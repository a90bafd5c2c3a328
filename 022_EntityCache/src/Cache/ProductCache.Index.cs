/*
 * Wraps an IIxRepository and passes SaveListAsync straight to it, taking Context and ContextGuid
 * from the wrapped repository. Dispose disposes that repository once and then drops the reference.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository.Indexes;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace EntityCache.Cache
{
    public class IxCacheRepository : IIxRepository 
    {
        private bool _isDisposed;
        public bool IsDisposed => _isDisposed;
        
        internal IIxRepository DbRepository { get; private set; }
        /// <summary>
        /// Becomes null after Dispose, and ContextGuid becomes null with it.
        /// </summary>
        public WebContextHolder Context => DbRepository?.Context;

        public string ContextGuid => Context?.Guid;

        public IxCacheRepository(IIxRepository dbRepository, int CachingTimeSeconds)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            DbRepository = dbRepository;
        }

        public virtual void Dispose()
        {
            try
            {
                if(_isDisposed)
                    return;
                // The flag is set before the inner disposal, so a failure there still marks this
                // object disposed. That failure is logged and rethrown.
                _isDisposed = true;

                DbRepository?.Dispose();
                DbRepository = null;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
        }

        public Task<ReturnedSaveFuncInfo> SaveListAsync(Dictionary<Guid, HashSet<int>> lst, string tranName, CancellationToken token)
        {
            // DbRepository is null after Dispose, so calling this afterwards throws.
            return DbRepository.SaveListAsync(lst, tranName, token);
        }
    }
}
