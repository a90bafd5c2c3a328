/*
 * Stores product-to-depot relation rows, keyed by product guid and depot guid and carrying min,
 * max and amount, and maps them to and from business objects through the nested mapper. Reads get
 * a context for the named transaction and dispose it afterwards only when no transaction name was
 * given. Saves require a transaction name and only add or update entities in that context, without
 * calling SaveChanges here. Overloads with a tryCount forward to versions without it and ignore
 * the count. Exceptions whose message holds the user-cancel or connection-closed text are rethrown
 * as OperationCanceledException.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Models;
using EntityCache.Models.Accounting.Prd;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    abstract partial class PrdAnbarRelationPersistenceRepositoryBase : PersistenceNoGuidRepository<PrdAnbarRelationBusiness, PrdAnbarRelation>, IPrdAnbarRelationRepository
    {
        #region Properties 

        /// <summary>
        /// Set once by Dispose, so later Dispose calls return early.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Both mapping properties return the same instance, because the nested mapper implements
        /// both directions.
        /// </summary>
        public override IItemAsyncMapper<PrdAnbarRelation, PrdAnbarRelationBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<PrdAnbarRelationBusiness, PrdAnbarRelation> MapToDatabase => Mapper;
        /// <summary>
        /// Set to null in Dispose, so after disposal both mapping properties return null.
        /// </summary>
        protected mapper Mapper { get; set; } = new mapper();

        #endregion Properties 

        #region Constructores

        public PrdAnbarRelationPersistenceRepositoryBase(ContextHolder context) : base(context) { }
        #endregion Constructores 

        #region Methods 

        /// <summary>
        /// tryCount is dropped; the call goes to the abstract overload that a derived class
        /// implements.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateAccountAsync(ProductsChanges productsChanges, bool rollback, short tryCount, CancellationToken token, string tranName) => UpdateAccountAsync(productsChanges, rollback, token, tranName);
        public abstract Task<ReturnedSaveFuncInfo> UpdateAccountAsync(ProductsChanges productsChanges, bool rollback, CancellationToken token, string tranName);
        public Task<ReturnedSaveFuncInfo> RemoveAnbarRelationsAsync(IEnumerable<Guid> prdGuids, short tryCount, CancellationToken token, string tranName) => RemoveAnbarRelationsAsync(prdGuids, token, tranName);
        public abstract Task<ReturnedSaveFuncInfo> RemoveAnbarRelationsAsync(IEnumerable<Guid> prdGuids, CancellationToken token, string tranName = null);
        public abstract Task<IEnumerable<ProductOrderPointModel>> GetAllProductOrderpointsAsync(CancellationToken token, string tranName);

        /// <summary>
        /// Always throws, so the base bulk delete cannot be used for this table.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> RemoveAllAsync(CancellationToken token, string tranName)
        {
            throw new ArgumentException("Should Not RemoveAll Data!!!");
        }

        /// <summary>
        /// The two filters are combined with AND, and a null argument drops its filter: prdGuid set
        /// with dptGuid null returns that product's row in every depot, and both null return all
        /// rows. When nothing matches, the result is null, not an empty list.
        /// </summary>
        public async Task<List<PrdAnbarRelationBusiness>> GetAnbarRelationsAsync(Guid? prdGuid, Guid? dptGuid, CancellationToken token, string tranName)
        {
            // With no transaction name this context belongs to this call only and is disposed in
            // finally; with a name it belongs to the transaction and stays open.
            BaseModelContext context = (await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false));
            Acc_ModelContext dbContext = ((Acc_ModelContext)context);
            using (new JaegerMonitor("GetAnbarRelationsAsync"))
            {
                try
                {
                    var q = dbContext.PrdAnbarRelation.AsQueryable();
                    if (prdGuid.HasValue)
                    {
                        q = q.Where(x => x.PrdGuid == prdGuid);

                    }
                    if (dptGuid.HasValue)
                    {
                        q = q.Where(x => x.AnbarGuid == dptGuid);
                    }
                    // q is never null here; Any runs its own existence query before the rows are
                    // loaded, so a match costs two database round trips.
                    if (q == null || !q.Any())
                    {
                        return(null);
                    }
                    return await MapFromDatabase.MapListAsync(ContextGuid, await q.ToListAsync(token).ConfigureAwait(false), null, tranName, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // These two messages are treated as cancellation, so callers handle a closed
                    // connection like a cancelled token; in that case the exception is not logged.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await dbContext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PrdAnbarRelationBusiness> items, bool updateAmount, short tryCount, CancellationToken token, string tranName) => SaveRangeAsync(items, updateAmount, token, tranName);
        /// <summary>
        /// Saves the items one by one in the caller's transaction and stops at the first result
        /// with an error, returning it; later items are not saved. Empty input returns the new
        /// result with nothing added.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PrdAnbarRelationBusiness> items, bool updateAmount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using var monitor = new JaegerMonitor();
            var res = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var item in items)
                {
                    res.AddReturnedValue(await SaveAsync(item, updateAmount, token, tranName).ConfigureAwait(false));
                    if (res.HasError)
                        return (res);
                }
            }
            catch (OperationCanceledException)
            {
                // Unlike the read methods, cancellation is recorded in the result instead of being
                // thrown.
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return (res);
        }
        /// <summary>
        /// Always throws, so every caller has to decide whether stored amounts get overwritten.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PrdAnbarRelationBusiness> items, CancellationToken token, string tranName)
        {
            throw new NotImplementedException("Use Method With UpdateAmount Parameter");
        }
        public override Task<ReturnedSaveFuncInfo> SaveAsync(PrdAnbarRelationBusiness item, CancellationToken token, string tranName)
        {
            throw new NotImplementedException("Use Method With UpdateAmount Parameter");
        }
        public Task<ReturnedSaveFuncInfo> SaveAsync(PrdAnbarRelationBusiness item, bool updateAmount, short tryCount, CancellationToken token, string tranName) => SaveAsync(item, updateAmount, token, tranName);
        /// <summary>
        /// Inserts or updates one row by its product and depot guids. The context comes from the
        /// required transaction, so it is not disposed here, and nothing is written until the
        /// transaction's owner saves.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(PrdAnbarRelationBusiness item, bool updateAmount, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            try
            {
                var dbContext=((Acc_ModelContext)(await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false)));
                var newObject = await MapToDatabase.MapAsync(this.dbContext.Context.Guid, item, null, tranName, token).ConfigureAwait(false);
                // Looks up the row using the key values product guid and then depot guid.
                var dbObject = await dbContext.FindAsync<PrdAnbarRelation>(item.PrdGuid, item.AnbarGuid).ConfigureAwait(false);
                if (dbObject == null)
                {
                    // dbObject and newObject are now the same instance, so zeroing the amount
                    // below changes the entity that gets added.
                    dbObject = newObject;
                    // A new row saved without updateAmount starts with amount 0, whatever
                    // item.Amount holds.
                    if(!updateAmount)
                        dbObject.Amount=0;
                    dbContext.Add(newObject);
                }
                else
                {
                    // Without updateAmount an existing row keeps its stored amount and takes the
                    // other fields from item: stored 12 and item 30 give 12, while with
                    // updateAmount they give 30.
                    if (!updateAmount)
                        newObject.Amount = dbObject.Amount;
                    // Copies every mapped value onto the tracked entity; the key values match
                    // because the row was found by them.
                    dbContext.Entry(dbObject).CurrentValues.SetValues(newObject);
                    dbContext.Update(dbObject);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // The exception is logged and rethrown, so the error added to ret never reaches
                // the caller.
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
                throw;
            }
            return (ret);
        }
        /// <summary>
        /// Errors raised during base disposal are logged and swallowed, so Dispose does not throw.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                Mapper = null!;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Returns null for a null or empty list, and also when no row matches.
        /// </summary>
        public async Task<IEnumerable<PrdAnbarRelationBusiness>> GetAllAsync(List<ProductsChanges> list, CancellationToken token, string tranName)
        {
            var context = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var dbContext = ((Acc_ModelContext)context);
            using (new JaegerMonitor("GetAllAsync"))
            {
                try
                {
                    if (list?.Any() != true)
                    {
                        return (null);
                    }
                    var prdGuidList = list.Select(q => q.PrdGuid).ToList();
                    var depotGuidList = list.Select(q => q.depGuid).ToList();
                    IQueryable<PrdAnbarRelation> q1 = dbContext.PrdAnbarRelation;
                    // Product and depot are matched independently, not as pairs: changes (P1,D1)
                    // and (P2,D2) also return a stored (P1,D2) row.
                    q1 = q1.Where(x => prdGuidList.Contains(x.PrdGuid) && depotGuidList.Contains(x.AnbarGuid));
                    if (q1 == null || !q1.Any())
                    {
                        return (null);
                    }
                    return await MapFromDatabase.MapListAsync(ContextGuid, await q1.ToListAsync(token).ConfigureAwait(false), null, tranName, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await dbContext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        #endregion Methods 

        #region Mapper 

        /// <summary>
        /// Copies the relation fields one by one in both directions and keeps no state of its own.
        /// </summary>
        protected class mapper : IItemAsyncMapper<PrdAnbarRelationBusiness, PrdAnbarRelation>, IItemAsyncMapper<PrdAnbarRelation, PrdAnbarRelationBusiness>
        {

            #region Methods 

            public Task<PrdAnbarRelation> MapAsync(string contextGuid, PrdAnbarRelationBusiness source, PrdAnbarRelation destination = null,
                string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source yields null instead of throwing.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // Fills the destination passed in when there is one; otherwise it creates a
                    // new entity.
                    destination ??= new PrdAnbarRelation
                    {

                    };
                    destination.PrdGuid = source.PrdGuid;
                    destination.AnbarGuid = source.AnbarGuid;
                    destination.Min = source.Min;
                    destination.Max = source.Max;
                    destination.Amount = source.Amount;
                    destination.Modified = source.Modified;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// Maps a database row to a business object. The depot is set through SetDepotGuidAsync
            /// with the context guid and transaction name, not by plain assignment.
            /// </summary>
            public async Task<PrdAnbarRelationBusiness> MapAsync(string contextGuid, PrdAnbarRelation source, PrdAnbarRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    destination ??= new PrdAnbarRelationBusiness(contextGuid)
                    {

                    };

                    // Overwritten even when a destination is passed in, so the result always
                    // carries the caller's context guid.
                    destination.ContextGuid = contextGuid;
                    destination.PrdGuid = source.PrdGuid;
                    await destination.SetDepotGuidAsync(contextGuid, source.AnbarGuid, token, tranName).ConfigureAwait(false);
                    destination.Min = source.Min;
                    destination.Max = source.Max;
                    destination.Amount = source.Amount;
                    destination.Modified = source.Modified;
                    return destination;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// Maps each item through this mapper by way of MapperUtilities; the token is not
            /// passed on.
            /// </summary>
            public Task<List<PrdAnbarRelation>> MapListAsync(string contextGuid, IEnumerable<PrdAnbarRelationBusiness> source, List<PrdAnbarRelation> destination = null,
                string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            public Task<List<PrdAnbarRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdAnbarRelation> source, List<PrdAnbarRelationBusiness> destination = null,
                string tranName = "", CancellationToken token = default)
            => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);

            #endregion Methods 
        }

        #endregion Mapper 
    }
}
