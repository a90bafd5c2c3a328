/*
 * Generic base repository for detail rows of type U that belong to a master record through
 * MasterGuid, while callers work with model type T. Derived classes supply the two mappers that
 * convert between T and U. SaveAsync maps and upserts rows under a master, RemoveAsync deletes
 * every row of a master, and GetAllAsync loads and maps them back. All three get their EF context
 * from the shared ContextHolder by transaction name. Save and remove log failures and report them
 * in the returned info, while GetAllAsync rethrows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence
{
    /// <summary>
    /// T is the caller-side model and U the stored row; U needs a parameterless constructor and a
    /// settable MasterGuid.
    /// </summary>
    public abstract class PersistenceMasterRepository<T, U> : EntityCache.Core.IPersistenceMasterRepository<T>, IDisposable
        where T : class, IHasContext, IHasGuid
        where U : class, IHasMasterGuid, IHasGuid, new()
    {

        public abstract IItemAsyncMapper<U, T> MapFromDatabase { get; }
        public abstract IItemAsyncMapper<T, U> MapToDatabase { get; }

        protected ContextHolder dbContext;
        public PersistenceMasterRepository(ContextHolder dbContext)
        {
            this.dbContext = dbContext;
        }
        public WebContextHolder Context => dbContext.Context;
        public string ContextGuid => Context.Guid;


        private bool _isDisposed;
        public bool IsDisposed
        {
            get
            {
                return _isDisposed;
            }
        }
        public virtual async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<T> items, Guid masterGuid, short trycount, CancellationToken token, string tranName)
        {
            // Save and remove must run inside a named transaction; only GetAllAsync accepts an
            // empty name.
            if (string.IsNullOrEmpty(tranName)) { throw new ArgumentNullException(nameof(tranName)); }
            using JaegerMonitor _ = new JaegerMonitor();
            ReturnedSaveFuncInfo info = new ReturnedSaveFuncInfo();
            // Every Guid is checked before mapping, so one empty Guid rejects the whole batch. A
            // null list skips this check and returns an empty result.
            if (items?.Any(x => x.Guid.Equals(Guid.Empty)) == true)
            {
                throw new ArgumentException("one or more items in list contains empty value for field Guid");
            }
            try
            {
                if (items != null && items.Count() > 0)
                {
                    List<U> mylist = await MapToDatabase.MapListAsync(ContextGuid, items, null, tranName, token);
                    BaseModelContext context = await dbContext.GetContextAsync(tranName);
                    foreach (U item in mylist)
                    {
                        // The caller's masterGuid replaces any MasterGuid the mapper set, so all
                        // saved rows attach to this master.
                        item.MasterGuid = masterGuid;
                        // Each row is inserted or updated by its own Guid, and the outcome is
                        // added to info in mapped order.
                        info.AddReturnedValue(await context.AddOrUpdateAsync<U>(item, item.Guid), ReturnedState.None);
                    }
                }
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Rows upserted before the failure stay in the context; the caller sees the error
                // only through info.
                info.AddReturnedValue(ex);
            }
            return info;
        }
        public virtual async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid masterGuid, short trycount, CancellationToken token, string tranName)
        {

            if (string.IsNullOrEmpty(tranName)) { throw new ArgumentNullException(nameof(tranName)); }
            using JaegerMonitor _ = new JaegerMonitor();
            ReturnedSaveFuncInfo info = new ReturnedSaveFuncInfo();
            try
            {
                BaseModelContext context = await dbContext.GetContextAsync(tranName);
                List<U> list = await context.Set<U>().Where(x => x.MasterGuid == masterGuid).ToListAsync(token);
                if (list != null && list.Any())
                {

                    // RemoveRange only marks the rows deleted in the change tracker; nothing here
                    // calls SaveChanges.
                    context.Set<U>().RemoveRange(list);

                }
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                info.AddReturnedValue(ex);
            }
            return info;
        }
        public virtual async Task<List<T>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName)
        {
            // The context is fetched before the try block, so a failure here is neither logged nor
            // followed by disposal.
            BaseModelContext context = await dbContext.GetContextAsync(tranName);
            using JaegerMonitor _ = new JaegerMonitor();
            try
            {
                try
                {
                    List<U> list = await context.Set<U>().Where(x => x.MasterGuid == masterGuid).ToListAsync(token);
                    return await MapFromDatabase.MapListAsync(ContextGuid, list, null, tranName, token);
                }
                catch (ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
            finally
            {
                // With no transaction name, the context belongs to this call alone and is disposed
                // here, even when mapping throws.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
        }
        #region DisposePattern
        public virtual void Dispose()
        {
            try
            {
                // Dispose can be called more than once; later calls return at once.
                if (IsDisposed)
                    return;
                _isDisposed = true;
                this.dbContext?.Dispose();
                // After disposal, Context and ContextGuid dereference null.
                this.dbContext = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion DisposePattern
    }
}
