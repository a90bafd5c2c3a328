/*
 * Stores domain items of type T as Entity Framework entities of type U and converts between them
 * with the mappers a subclass supplies. Every method gets its DbContext from the shared
 * ContextHolder by transaction name. Read methods accept an empty name; in that case they get a
 * context of their own and dispose it in their finally block. They log failures and rethrow. Write
 * methods require a name, so their work lands in the context tied to that transaction, and most
 * failures come back inside the returned ReturnedSaveFuncInfo instead of being thrown.
 */
using JallaLio.Model;
using EntityCache.Core;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EnumType;
using PacketParser.Mapping;
using PacketParser.Model.Enquiry;
using System.Linq.Expressions;


namespace JallaLio.Persistence
{
    #region IGenericTableController 
    /// <summary>
    /// T is the domain type handed to callers and U the stored entity; both expose a Guid, which
    /// every lookup and delete matches on.
    /// </summary>
    public abstract class PersistenceRepository<T, U> : IRepository<T> , INoGuidRepository<T> , IDisposable
        where T : class, IHasJustGuid, IHasContext
        where U : class, IHasJustGuid, new()
    {
        #region Fields
         /// <summary>
         /// Hands out DbContexts by transaction name; shared by all methods and released in
         /// Dispose.
         /// </summary>
         protected ContextHolder dbContext;
        #endregion

        #region properties
        /// <summary>
        /// Synchronous entity-to-item mapper, used only by Get.
        /// </summary>
        public abstract IItemMapper<U, T> MapFromDatabaseNoneAsync { get; }
        public abstract IItemAsyncMapper<U, T> MapFromDatabase { get; }
        /// <summary>
        /// Turns a domain item into the entity that SaveAsync and SaveRangeAsync add or update.
        /// </summary>
        public abstract IItemAsyncMapper<T, U> MapToDatabase { get; }
        public bool IsDisposed { get; private set; } = false;

        #region Settings
        public abstract bool HasStatus { get; }
        public abstract bool HasModified { get; }

        #endregion
        #endregion

        #region constructors
        /// <summary>
        /// Internal, so only subclasses in this assembly can construct a repository.
        /// </summary>
        internal PersistenceRepository(ContextHolder db)
        {
            this.dbContext = db;
        }
        #endregion
 
        /// <summary>
        /// Counts every U row with a synchronous Count(); status and token do not change the query.
        /// </summary>
        public async Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
        {
            var dbcontext = await this.dbContext.GetContextAsync(tranName);
            try
            {
                return dbcontext.Set<U>().Count();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbcontext.DisposeAsync();
                }

            }
        }

        public virtual WebContextHolder? Context => this.dbContext.Context;
        /// <summary>
        /// Passed as the first argument of every mapper call; it is null when the holder has no
        /// Context.
        /// </summary>
        public virtual string? ContextGuid => this.Context?.Guid;


        public virtual async Task<ReturnedSaveFuncInfo> SaveAsync(T item, short tryCount, CancellationToken token, string tranName)
        {

            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("TranName");
            }
            using var monitor = new JaegerMonitor("SaveAsync");
            var ret = new ReturnedSaveFuncInfo();

            try
            {

                var dbcontext = await this.dbContext.GetContextAsync(tranName);

                // The item is mapped before its Guid is checked, and the check throws inside the
                // try, so an empty Guid comes back as an error in ret rather than as an exception.
                var newItem = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);

                if (item.Guid == Guid.Empty)
                {
                    throw new Exception($"Guid is empty. item type:{item?.GetType()}");
                }
                // The entity is added or updated under its own Guid, and the result is recorded
                // with state AddedOrUpdated.
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(newItem, newItem.Guid), ReturnedState.AddedOrUpdated);


            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");


                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        public virtual async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<T> items, short tryCount, CancellationToken token, string tranName)
        {

            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("TranName");
            }
            var ret = new ReturnedSaveFuncInfo();
            // Records progress for the error log: a failure while mapping an item logs Line:3, and
            // one in AddOrUpdateAsync logs Line:4.
            var line=0;
            // Unlike the other failures, a null or empty list throws to the caller, because this
            // check sits before the try block.
            if (items == null || !items.Any())
                throw new Exception($"this is user log/ items is null or empty/ sender must changed");
            try
            {
                line=1;
                var dbcontext = await this.dbContext.GetContextAsync(tranName);
                line=2;
                foreach (var item in items)
                {
                    // A null entry stops the loop and returns ret with an error; the items before
                    // it stay pending in the context and are not rolled back here.
                    if (item == null)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog($"this is user log/item of list is null!");
                        ret.AddReturnedValue(new Exception($"this is user log/item of list is null!"));
                        return ret;
                    }
                    line=3;
                    var newItem = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
                    line=4;
                    // Results build up in ret one item at a time; an exception part way through
                    // leaves the earlier items' work in the transaction's context.
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(newItem, newItem.Guid), ReturnedState.AddedOrUpdated);
                    line=5;
                }
                line=6;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
       
        /// <summary>
        /// Same as the overload below with status true.
        /// </summary>
        public virtual Task<IEnumerable<T>> GetAllAsync(CancellationToken token, string tranName)
            => GetAllAsync(true, token, tranName);
         
        /// <summary>
        /// Just forwards to GetAsync.
        /// </summary>
        public virtual Task<T?> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
          => GetAsync(guid, token, tranName);

        /// <summary>
        /// Loads every U row into memory, whatever status is, and maps the whole list back to T in
        /// one call.
        /// </summary>
        public virtual async Task<IEnumerable<T>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            var dbcontext = await this.dbContext.GetContextAsync(tranName);
            try
            {
                var itemList = await dbcontext.Set<U>()?.ToListAsync(token);
                return await MapFromDatabase.MapListAsync(ContextGuid,itemList, null, tranName, token);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            finally
            {
                // Only a context obtained without a transaction name is disposed here; one tied to
                // a transaction stays open for later calls within it.
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbcontext.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Deletes every stored row whose Guid is not in items, keeping only the listed ones. For
        /// example, with rows A, B, C and items {A, C}, only B is removed; an empty items list
        /// removes every row.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("TranName");
            }
            using var monitor = new JaegerMonitor("KeepRangeAsync");
            var ret = new ReturnedSaveFuncInfo();

            try
            {

                var dbcontext = await this.dbContext.GetContextAsync(tranName);

                // The whole table is loaded first, then filtered in memory.
                var itemList = dbcontext?.Set<U>()?.ToList();

                var itemListguid = itemList.Select(x => x.Guid);
                // removeList is lazy; Count() and the later Contains both re-evaluate it against
                // items.
                var removeList = itemListguid.Where(p => !items.Contains(p));
                if (removeList != null && removeList.Count() > 0)
                {
                    // Narrows itemList to the rows to drop, which RemoveRange then marks for
                    // deletion in the transaction's context.
                    itemList = itemList.Where(p => removeList.Contains(p.Guid)).ToList();
                    if (itemList != null)
                        dbcontext.Set<U>().RemoveRange(itemList);
                }

            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        
        /// <summary>
        /// Marks the rows whose Guid appears in items for deletion; Guids with no matching row are
        /// ignored.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("TranName");
            }
            using var monitor = new JaegerMonitor("DeleteRangeAsync");
            var ret = new ReturnedSaveFuncInfo();

            try
            {

                // A null or empty list returns an empty result without fetching a context.
                if (items == null || !items.Any())
                    return ret;

                var dbcontext = await this.dbContext.GetContextAsync(tranName);

                // Entity Framework translates items.Contains into an IN filter, so only the
                // matching rows are loaded.
                var itemList = dbcontext?.Set<U>()?.Where(p => items.Contains(p.Guid)).ToList();

                if (dbcontext != null)
                    dbcontext!.Set<U>()?.RemoveRange(itemList!);
            

            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        
        public virtual async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("TranName");
            }
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor("RemoveAsync");


            try
            {
                // This overload also passes 60 * 1000 and a label naming the type to
                // ContextHolder.
                var dbcontext = await this.dbContext.GetContextAsync(tranName, 60 * 1000, $"PersistenceRepository.GetAsync(by Guid)//GenericType(T):{typeof(T)}");


                var item = (await dbcontext.Set<U>().FirstOrDefaultAsync(p => p.Guid == guid))!;

                // A Guid with no row is not an error: ret comes back with nothing added.
                if (item != null)
                {
                    // Setting the state to Deleted and then calling Remove both leave the entity
                    // marked Deleted for the context's next save.
                    dbcontext.Entry(item).State = EntityState.Deleted;
                    dbcontext.Set<U>()?.Remove(item);
                }
               

                // Only drops the local reference; the context belongs to the transaction and is
                // not disposed.
                dbcontext = null;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public virtual async Task<T?> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var dbcontext = await this.dbContext.GetContextAsync(tranName);
            try
            {

                // FindAsync checks the context's tracked entities before querying, so inside a
                // transaction it returns an instance already loaded or added there.
                var q1 = await dbcontext.Set<U>().FindAsync(guid);

                // A missing row returns null without calling the mapper.
                if (q1 == null)
                    return null;
                return (await MapFromDatabase.MapAsync(ContextGuid,q1, null, tranName, token))!;

            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbcontext.DisposeAsync();
                }
            }
        }
        /// <summary>
        /// Synchronous counterpart of GetAsync, using GetContext and the non-async mapper.
        /// </summary>
        public virtual T? Get(Guid guid, CancellationToken token, string tranName)
        {

            // Stays 0 if Find fails and becomes 2 before mapping, so the logged value tells the
            // two failure points apart.
            int line = 0;
            var dbcontext = dbContext.GetContext(tranName);
            try
            {

                var q1 = dbcontext.Set<U>().Find( guid);
                line = 2;

                // Unlike GetAsync there is no null check here, so a missing row reaches the mapper
                // as null.
                return MapFromDatabaseNoneAsync.Map(ContextGuid, q1, null, tranName, token);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, $"The Error Line Is :{line}");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    dbcontext.Dispose();
                }
            }
        }

     
        /// <summary>
        /// Sets the flag before disposing the holder, so a second call returns at once even if the
        /// first one threw; exceptions are logged and not rethrown.
        /// </summary>
        public virtual void Dispose()
        {
            try
            {
                if (this.IsDisposed)
                {
                    return;
                }

                this.IsDisposed = true;
                this.dbContext?.Dispose();
                dbContext = null;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");

            }
        }
    }
    #endregion
}
