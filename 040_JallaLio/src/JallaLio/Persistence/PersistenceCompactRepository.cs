/*
 * Abstract generic repository that reads U database rows and maps them to T objects. Each read
 * method gets an Entity Framework context from the shared ContextHolder by transaction name and
 * queries Set<U>. GetAsync and GetAllAsync then pass the rows through the mapper a subclass
 * supplies. The context is disposed in finally only when no transaction name is given, so a call
 * made inside a named transaction leaves it open. Errors are logged and rethrown.
 */
using EntityCache.Core;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence
{
    public abstract class PersistenceCompactRepository<T, U> : ICompactRepository<T>, IDisposable
        where T : class, IHasGuid, IHasContext
        where U : class, IHasGuid, new()
    {
        #region Implement IDisposable

        /// <summary>
        /// Set by the constructor and cleared by Dispose.
        /// </summary>
        protected ContextHolder dbContext;
        /// <summary>
        /// Subclasses provide this mapper, and GetAsync and GetAllAsync call it with ContextGuid
        /// and the transaction name.
        /// </summary>
        public abstract IItemAsyncMapper<U, T> MapFromDatabase { get; set; }
        public abstract IItemMapper<U, T> MapFromDatabase_nonAsync { get; set; }

        public async Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName,
                    section: nameof(DbCountAsync));

            try
            {
                // A null status counts all rows, true counts rows whose Status is true, and false
                // counts the rest.
                if (!status.HasValue)
                    return context.Set<U>().Count();

                if (status.Value)
                    return context.Set<U>().Count(q => q.Status);

                return context.Set<U>().Count(q => !q.Status);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // With no transaction name, the context served only this call and is released.
                // With a name, it is left undisposed for the caller.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync(nameof(DbCountAsync));
            }
        }

        /// <summary>
        /// Because the constructor is internal, derived repositories must live in this assembly or
        /// a friend assembly.
        /// </summary>
        internal PersistenceCompactRepository(ContextHolder dbContext)
        {
            this.dbContext = dbContext;
        }

        public WebContextHolder Context => dbContext.Context;

        public string ContextGuid => dbContext.Context.Guid;

        public virtual async Task<T> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor(nameof(GetAsync));
            var context = await dbContext.GetContextAsync(tranName);
            try
            {
                // When no row matches the Guid, FirstOrDefaultAsync yields null, and that null
                // goes to the mapper unchanged.
                var dbItem = await context.Set<U>()
                    .FirstOrDefaultAsync(x => x.Guid == guid, token);
                return await MapFromDatabase.MapAsync(ContextGuid, dbItem, tranName: tranName, token: token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync(nameof(GetAsync));
            }
        }

        public virtual async Task<List<T>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor("GetAllAsync", $"{nameof(PersistenceCompactRepository<T, U>)}.GetAll_{typeof(T)}");
            var context = await dbContext.GetContextAsync(tranName);
            try
            {
                IQueryable<U> dbItems = context.Set<U>();
                // Filtering is applied to the query before ToList. For example, status false keeps
                // only rows whose Status is false.
                if (status != null)
                    dbItems = dbItems.Where(q => q.Status == status);

                // ToList loads every matching row into memory before the whole list is mapped.
                var result = await MapFromDatabase.MapListAsync(ContextGuid, dbItems.ToList(), tranName: tranName,
                    token: token);
                return result;
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception ex)
            {
                // A null mapper fails on the MapListAsync call and lands here, so the log records
                // whether that was the cause.
                WebErrorLog.ErrorLogInstance.StartLog(ex,
                    $"MapFromDatabase is null:{MapFromDatabase == null}");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync(nameof(GetAllAsync));
            }
        }


        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Dispose sets this flag on its first run, so repeated calls return early.
        /// </summary>
        private bool _isDisposed;
        public virtual void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;

                // Clearing dbContext after disposing it keeps the holder from being reused. Any
                // exception is logged and swallowed rather than thrown.
                dbContext?.Dispose();
                dbContext = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion
    }
}
