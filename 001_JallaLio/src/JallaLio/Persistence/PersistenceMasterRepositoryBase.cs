/*
 * Base class for repositories that keep lists of items of type T grouped under a master Guid and
 * convert between T and the database type U through two async mappers that subclasses supply.
 * Saving, removing and loading by master Guid are left abstract, and the overloads that take a
 * retry count forward to them. The class holds the ContextHolder given at construction and exposes
 * its web context and that context's Guid. Dispose runs its body only once and passes any
 * exception to WebErrorLog rather than throwing.
 */
using JallaLio.Model;
using EntityCache.Core;
using Microsoft.Extensions.Logging;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence
{
    /// <summary>
    /// This class handles the simple database saving after fetching
    /// from Memory
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <typeparam name="U"></typeparam>
    public abstract class PersistenceMasterRepositoryBase<T, U> : IPersistenceMasterRepository<T> where T : class, IHasContext where U : class
    {
        #region Fields
        /// <summary>
        /// Protected so that subclasses can open database contexts from it by transaction name, as
        /// GetAllAsync and RemoveAsync do.
        /// </summary>
        protected ContextHolder dbContext;
        private bool _isDisposed;
        #endregion
        #region Properties

        public abstract IItemAsyncMapper<U,T> MapFromDatabase { get; }
        public abstract IItemAsyncMapper<T,U> MapToDatabase { get; }
        public bool IsDisposed => _isDisposed;
        public WebContextHolder Context => dbContext.Context;
        /// <summary>
        /// GetAllAsync passes this Guid to the mapper when it converts loaded rows.
        /// </summary>
        public string ContextGuid => Context.Guid;
        #endregion

        #region Constructor


        public PersistenceMasterRepositoryBase(ContextHolder dbContext)
        {
            this.dbContext = dbContext;
        }
        #endregion

        #region Functions

        #region Abstract

        public abstract Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<T> items, Guid masterGuid, CancellationToken token, string tranName);
        public abstract Task<ReturnedSaveFuncInfo> RemoveAsync(Guid masterGuid, CancellationToken token, string tranName);
        // The interface's forms: tryCount is taken and not used, as this layer does not retry.
        public virtual Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<T> items, Guid masterGuid, short tryCount, CancellationToken token, string tranName = null) => SaveAsync(items, masterGuid, token, tranName);
        public virtual Task<ReturnedSaveFuncInfo> RemoveAsync(Guid masterGuid, short tryCount, CancellationToken token, string tranName = null) => RemoveAsync(masterGuid, token, tranName);
        public abstract Task<List<T>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName);


        #endregion

        public virtual void Dispose()
        {
            try
            {
                // Second and later calls return here without touching dbContext.
                if (IsDisposed)
                {
                    return;
                }
                // The flag is set before anything else, so IsDisposed stays true even if a later
                // step throws.
                _isDisposed = true;
                dbContext = null;
                dbContext?.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion
    }
}
