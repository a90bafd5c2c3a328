/*
 * Wraps and owns an IIxRepository. Context and ContextGuid are read through it, SaveListAsync
 * forwards to it unchanged, and Dispose disposes it once and drops the reference.
 */
using EntityCache.Core.Repository.Indexes;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;


namespace EntityCache.Cache
{
    public class IxCacheRepository : INpDisposable, IIxRepository
    {
        private bool _isDisposed;
        public bool IsDisposed => _isDisposed;
        /// <summary>
        /// This is null after Dispose, so Context and ContextGuid then return null instead of
        /// throwing.
        /// </summary>
        internal IIxRepository DbRepository { get; private set; }
        public WebContextHolder Context => DbRepository?.Context;

        public string ContextGuid => Context?.Guid;

        public IxCacheRepository(IIxRepository dbRepository, int CachingTimeSeconds)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            DbRepository = dbRepository;
        }


        /// <summary>
        /// The flag is set before the inner repository is disposed, so a second call returns at
        /// once even if the first one failed. That failure is logged and rethrown.
        /// </summary>
        public virtual void Dispose()
        {
            try
            {

                if (_isDisposed)
                    return;
                _isDisposed = true;

                DbRepository?.Dispose();
                DbRepository = null;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e,"");
                throw;
            }
        }

        public Task<ReturnedSaveFuncInfo> SaveListAsync(Dictionary<Guid, HashSet<int>> lst, string tranName, CancellationToken token)
        {
            return DbRepository.SaveListAsync(lst, tranName, token);
        }
    }
}
