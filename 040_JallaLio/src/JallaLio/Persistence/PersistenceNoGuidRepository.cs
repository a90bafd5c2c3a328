/*
 * An abstract repository links domain items of type T to database rows of type U. Subclasses
 * supply the mappers in both directions and the save logic. Every read or removal first gets a
 * context from the shared holder for a transaction name. When that name is null or empty, the
 * method disposes the context itself once it finishes. With a named transaction, the context stays
 * open for later calls in the same transaction. Disposing the repository releases the holder once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence
{
    /// <summary>
    /// U needs a parameterless constructor. The two abstract mappers convert rows to items and
    /// items to rows.
    /// </summary>
    public abstract class PersistenceNoGuidRepository<T, U> : EntityCache.Core.INoGuidRepository<T>
        where T : class, IHasContext
        where U : class, new()
    {
        #region IDisposable Support

        private bool _isDisposed;
        

        #endregion IDisposable Support
        protected ContextHolder dbContext;
        /// <summary>
        /// This yields null once Dispose has cleared dbContext, because of the null-conditional
        /// chain.
        /// </summary>
        protected string ContextGuid => dbContext?.Context?.Guid;
        public abstract IItemAsyncMapper<U, T> MapFromDatabase { get; }
        public abstract IItemAsyncMapper<T, U> MapToDatabase { get; }
        public abstract Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveAsync(T item, short TryCount, CancellationToken token, string tranName);
        public abstract Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<T> items, short tryCount, CancellationToken token, string tranName);

        public async Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
        {
            Model.BaseModelContext c = null;
            try
            {
                c = await dbContext.GetContextAsync(tranName, 60000);
                return c.Set<U>().Count();
            }
            catch (Exception dr)
            {
                Log.Error(dr, "");
                // A bare throw rethrows after logging and keeps the original stack trace for the
                // caller.
                throw;
            }
            finally
            {
                // Only a context opened without a transaction name is released here, since a named
                // one may still be in use by other calls.
                if (string.IsNullOrEmpty(tranName))
                    await c.DisposeAsync();
            }
        }



        #region ISqlRepository<T,TId> Support
        public bool IsDisposed => _isDisposed;
        public WebContextHolder Context => dbContext.Context;

        #endregion ISqlRepository<T,TId> Support


        internal PersistenceNoGuidRepository(ContextHolder db)
        {
            dbContext = db;
        }

        public virtual async Task<IEnumerable<T>> GetAllAsync(CancellationToken token, string tranName)
        {
            using var mon = new JaegerMonitor(functionName: "GetAllAsync", objectName: $"PersistenceNoGuidRepository.GetAll_{typeof(T)}", 60000);
            Model.BaseModelContext c = await dbContext.GetContextAsync(tranName, 60000);
            try
            {
                // All rows are loaded into memory with ToList before being mapped, together with
                // the context's Guid, into domain items.
                var ret = await MapFromDatabase.MapListAsync(ContextGuid, c.Set<U>()?.ToList(), null, tranName, token);
                return ret;
            }
            catch (Exception dr)
            {
                Log.Error(dr, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await c.DisposeAsync();
            }
        }


        public virtual async Task<ReturnedSaveFuncInfo> RemoveAllAsync(short tryCount, CancellationToken token, string tranName)
        {
            // Removal needs a named transaction, so the deletions go to that transaction's
            // context.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            using var mon = new JaegerMonitor($"{nameof(RemoveAllAsync)}");
            ReturnedSaveFuncInfo ret = new();
            try
            {
                var c = await dbContext.GetContextAsync(tranName, 60000);
                // RemoveRange only marks every loaded row for deletion on the context.
                c.Set<U>().RemoveRange(c.Set<U>()?.ToList());
            }
            catch (Exception dr)
            {
                Log.Error(dr, "");
                // Failures are logged and returned inside the result instead of being thrown.
                ret.AddReturnedValue(dr);
            }
            return ret;
        }

        #region IDisposable Support

        public virtual void Dispose()
        {
            try
            {

                // The flag makes any repeated Dispose call do nothing.
                if (_isDisposed) return;
                _isDisposed = true;

                dbContext?.Dispose();
                dbContext = null;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        #endregion IDisposable Support
    }
}
